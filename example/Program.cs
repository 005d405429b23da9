using System;

// DownloadFile goes last, since it changes what the other two calls answer.
foreach (var fileName in args)
{
    Console.WriteLine($"'{fileName}': available {SmartFile.SmartFile.IsFileAvailable(fileName)}, "
        + $"locally incomplete {SmartFile.SmartFile.IsFileLocallyIncomplete(fileName)}, "
        + $"downloaded {SmartFile.SmartFile.DownloadFile(fileName)}");
}
