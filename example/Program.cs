// The console host: loads the scene and runs its frames for the seconds of game time given, printing the
// engine log. Usage: dotnet run --project example -- [seconds] [data folder]
using System.Globalization;
using System.IO;
using UnityEngine;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 3f;
            var dataPath = args.Length > 1 ? args[1] : Path.Combine(Path.GetTempPath(), "survival-example");
            Scene.Load(dataPath);
            var roots = System.Array.FindAll(Object.FindObjectsOfType<Transform>(), t => t.parent == null);
            Debug.Log("[Example] scene loaded: " + string.Join(", ", System.Array.ConvertAll(roots, t => t.name)));
            Host.Run(seconds);
            Debug.Log($"[Example] {Time.time:F1} s of game time run");
            return 0;
        }
    }
}
