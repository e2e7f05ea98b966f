// The game server stand-in as a program: listens on 127.0.0.1 and the port from GAME_SERVER_PORT (default 5080).
using GameServer;

string portText = Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
int port = string.IsNullOrEmpty(portText) ? 5080 : int.Parse(portText);
var app = GameServerHost.Start(port);
Console.WriteLine("game server stand-in listening on " + string.Join(", ", app.Urls));
app.WaitForShutdown();
