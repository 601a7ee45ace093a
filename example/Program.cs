using UnityEngine;
using UnityGame.Scenes;

// dotnet run --project example -- [scene] [--data DIR] [--screen WxH], then the player's commands on standard input.
Player.Run(args, BuildSettings.Scenes, BuildSettings.ProductName, BuildSettings.Identifier);
