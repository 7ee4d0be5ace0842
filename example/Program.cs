// Starts Train Crisis in the console host: the game server stand-in, then the menu scene; reads commands from standard input.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        GameServer.Server server = GameServer.Server.start(GlobalData.ServerURL);
        Console.WriteLine("Train Crisis: type a command a line (wait, click, press, drag, key, type, arrive, derail, collide, show, quit)");
        Host.start();
        Console.Write(Host.run("wait 0.1"));
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
            Console.Write(Host.run(line));
        server.stop();
    }
}
