// Starts the game: reads one command a line and prints what the screen shows after it.
using System;

Host.Start();
string line;
while ((line = Console.ReadLine()) != null)
{
    string screen = Host.Run(line);
    Console.WriteLine(screen);
    if (screen == "quit")
    {
        break;
    }
}
