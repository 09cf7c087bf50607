// The base of every test: a fresh engine, the game's statics reset, and the example's commands.
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public abstract class GameTest
    {
        private Commands commands;

        protected GameTest()
        {
            Engine.Reset();
            Random.InitState(1);
            GameInfo.Instance.lastPlayedMode = "";
            GameInfo.Instance.isPlayed = false;
            Player.dieOf = Player1.dieOf = Player2.dieOf = false;
            Player.speed = Player1.speed = Player2.speed = 0;
            Player.movedDistancePerJump = 0;
        }

        // Runs commands (Title starts on the first one) and checks that no script threw.
        protected string Play(params string[] lines)
        {
            string output = string.Concat(lines.Select(Try));
            Assert.DoesNotContain("exception:", output);
            return output;
        }

        // One command; an exception a script threw stays in the output (as "  * exception: ...").
        protected string Try(string line)
        {
            commands ??= new Commands();
            return commands.Run(line);
        }

        // An object of the loaded scenes by path, e.g. "Canvas/Page/Modes/Classic".
        protected static GameObject Go(string path)
        {
            string[] parts = path.Split('/', 2);
            GameObject root = Scenes.roots.First(g => g != null && SceneManager.loadedScenes.Contains(g.scene) && g.name == parts[0]);
            return parts.Length == 1 ? root : root.transform.Find(parts[1]).gameObject;
        }

        protected static T Get<T>(string path)
        {
            return Go(path).GetComponent<T>();
        }

        protected static Color32 Rgb(byte r, byte g, byte b)
        {
            return new Color32(r, g, b, 255);
        }

        // Signs the player in to Play Games before Title starts.
        protected static void SignIn()
        {
            GooglePlayGames.PlayGamesPlatform.Activate();
            Social.localUser.Authenticate(_ => { });
        }

        // From Title into a mode through its hints, the runner landed on Down; by default no trap spawns.
        protected void Enter(string mode, uint spawnProbability = 0)
        {
            Play("press " + mode, "press Start");
            Get<LevelManager>("LevelManager").spawnProbability = spawnProbability;
            Play("touch Player Down");
        }

        // The path of the first trap on the borders.
        protected static string TrapPath()
        {
            Trap trap = Go("Traps").GetComponentsInChildren<Trap>().First();
            return "Traps/" + trap.transform.parent.name + "/" + trap.name;
        }

        // Crashes into the trap the last landing spawned and waits for GameOver.
        protected string CrashToGameOver()
        {
            return Play("touch Player " + TrapPath(), "wait 1.2");
        }
    }
}
