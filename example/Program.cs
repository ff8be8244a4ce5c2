using System;

/// <summary>The project's start: `dotnet run --project example`, then commands on standard input.</summary>
public static class Program
{
    public static void Main()
    {
        var host = new Host();
        host.Start();
        string line;
        while ((line = Console.ReadLine()) != null)
            if (!host.Execute(line)) break;
    }
}
