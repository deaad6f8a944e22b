/*
 * Console command that prints a header and then every name in ThreadMaster.ThreadNames, numbered
 * in enumeration order; parameters are ignored.
 */
using UnityEngine;

public class ListThreadsCommand : ConsoleCommand
{
    public ListThreadsCommand(ConsoleSdtd _console) : base(_console)
    {
    }

    public override string[] Names()
    {
        return new string[2]
        {
            "listthreads",
            "lt"
        };
    }

    public override void Run(
        string[] _params)
    {
        m_Console.PrintLine("Threads:");
        int number = 0;
        foreach (string threadName in ThreadMaster.ThreadNames)
        {
            // Numbering starts at 1 because number is incremented before it is printed.
            m_Console.PrintLine((number += 1) + ". " + threadName);
        }
    }

    public override string Description() => "lists all threads";
}
