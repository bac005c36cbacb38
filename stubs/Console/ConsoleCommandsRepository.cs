// Stand-in for the in-game console asset's command list: the game registers commands by name, and
// the host runs a typed line ("Name arg1 arg2") through ExecuteCommand.
using System;
using System.Collections.Generic;

public delegate string ConsoleCommandCallback(params string[] args);

public class ConsoleCommandsRepository
{
    public static ConsoleCommandsRepository Instance { get; } = new ConsoleCommandsRepository();

    readonly Dictionary<string, ConsoleCommandCallback> commands = new Dictionary<string, ConsoleCommandCallback>(StringComparer.OrdinalIgnoreCase);

    public void RegisterLocalGameCommand(string command, ConsoleCommandCallback callback, bool b)
    {
        commands[command] = callback;
    }

    // Runs the command the line names with the words after it, and returns its text.
    public string ExecuteCommand(string line)
    {
        string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        ConsoleCommandCallback callback;
        if (words.Length == 0 || !commands.TryGetValue(words[0], out callback))
            return "Unknown command: " + line.Trim();
        return callback(words[1..]);
    }
}
