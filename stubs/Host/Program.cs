// Stand-in for the MAUI host program: starts the app (app data in the folder given, else the user's local app-data folder)
// and shows the shell's first page, printing its title.
using Microsoft.Maui.Controls;
using StandIn;

var dataFolder = args.Length > 0 ? args[0] : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "com.garmedor.prodocxresumecreator");
MauiHost.Start(NetMauiDocxResumeCreator.MauiProgram.CreateMauiApp, dataFolder);
Console.WriteLine(Shell.Current.CurrentPage.Title);
