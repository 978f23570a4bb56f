// The device stand-in's console: it starts the app, prints the screen after each command and
// takes the user's commands from standard input.
using System.Globalization;
using WordSearch.Device;

var dataFolder = args.SkipWhile(a => a != "--data").Skip(1).FirstOrDefault() ?? "device-data";
var phone = new Phone(dataFolder);
phone.Start();
Console.WriteLine(phone.Screen());
Console.WriteLine("commands: tap TEXT | drag C1 R1 C2 R2 | back | answer BUTTON | wait SECONDS | quit");

while (phone.IsRunning && Console.ReadLine() is { } line)
{
    var parts = line.Trim().Split(' ', 2);
    var argument = parts.Length > 1 ? parts[1].Trim() : "";
    try
    {
        switch (parts[0])
        {
            case "tap":
                phone.Tap(argument);
                break;
            case "drag":
                var n = argument.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
                phone.Drag(n[0], n[1], n[2], n[3]);
                break;
            case "back":
                phone.Back();
                break;
            case "answer":
                phone.Answer(argument);
                break;
            case "wait":
                phone.Wait(double.Parse(argument, CultureInfo.InvariantCulture));
                break;
            case "quit":
                phone.Quit();
                return;
            case "":
                continue;
            default:
                Console.WriteLine($"unknown command: {parts[0]}");
                continue;
        }
    }
    catch (Exception e) when (e is InvalidOperationException or FormatException or IndexOutOfRangeException)
    {
        Console.WriteLine($"! {e.Message}");
    }

    Console.WriteLine();
    Console.WriteLine(phone.Screen());
}
