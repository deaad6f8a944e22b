global using Entity2 = Entity;
global using ClientEntity = Entity;
global using cl0002 = Entity;
global using Entity3 = EntityAlive;
global using cl0006 = EntityAlive;
global using cl00b6 = GUIWindow;
