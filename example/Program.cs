// Starts the game on the engine stand-in and reads the player's commands, one a line.
using System;

Game.boot();
string line;
while ((line = Console.ReadLine()) != null)
{
    Game.command(line);
}
