using System;

// Starts the player host and reads its commands, one a line, until the end of input.
PlayerHost host = new PlayerHost();
Console.WriteLine("Cinema player host. " + PlayerHost.Help);
string line;
while ((line = Console.ReadLine()) != null)
{
    try
    {
        Console.Write(host.Execute(line));
    }
    catch (Exception e)
    {
        Console.WriteLine("error: " + e.Message);
    }
}
