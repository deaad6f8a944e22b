/*
 * Averages the instantaneous frame rate, Time.timeScale / Time.deltaTime, over a window of
 * restartTime seconds. Update is called once per frame and returns true when Counter holds a fresh
 * average; for example, 1/60 s frames at timeScale 1 give 60.
 */
using UnityEngine;

public class FPS{
    private float fpsAccumulator;

    private int frameCount;

    private float timeLeft;

    public float Counter;

    private float restartTime = 0.5f;

    public FPS(float _restartTime) {
        this.restartTime = _restartTime;
        this.timeLeft = _restartTime;
    }

    public bool Update() {
        this.timeLeft -= Time.deltaTime;
        this.fpsAccumulator += Time.timeScale / Time.deltaTime;
        this.frameCount++;
        if (this.timeLeft <= 0f) {
            this.Counter = this.fpsAccumulator / this.frameCount;
            this.timeLeft = this.restartTime;
            this.fpsAccumulator = 0f;
            this.frameCount = 0;
            return true;
        }
        return false;
    }
}
