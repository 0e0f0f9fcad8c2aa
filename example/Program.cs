// The start: does the engine's part for the game's scripts on an Android device. It builds the scenes,
// loads scIntro, then reads one command a line from standard input until it ends or the game quits:
//   wait S              run frames for S seconds of game time (30 frames a second)
//   tap X Y | tap NAME  a touch at that screen pixel, or one that picks the object NAME
//   send NAME METHOD [ARG]  what a button or a native plug-in does: SendMessage to the object NAME
//   key escape          the back key is released this frame
//   pause | resume      the app goes to the background or comes back
//   screen              the scene's name, each active label, sprite and light, then each live monster's
//                       x from the hero, left to right
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
    const float Step = 1f / 30f;

    public static void Main()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Register();
        Application.platform = RuntimePlatform.Android;
        Engine.LoadNow("scIntro");
        string line;
        while (!Engine.Quit && (line = Console.ReadLine()) != null)
        {
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) continue;
            Console.WriteLine("> " + line);
            Run(w);
        }
    }

    public static void Run(string[] w)
    {
        switch (w[0])
        {
            case "wait":
                for (int i = (int)Math.Round(float.Parse(w[1], CultureInfo.InvariantCulture) / Step); i > 0 && !Engine.Quit; i--) Engine.Step(Step);
                break;
            case "tap":
                EasyTouch.Touch(w.Length > 2
                    ? new Gesture { position = new Vector2(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture)) }
                    : new Gesture { pickObject = GameObject.Find(w[1]) });
                break;
            case "send":
                GameObject target = Engine.FindAny(w[1]);
                if (target == null) Console.WriteLine("no object " + w[1]);
                else target.SendMessage(w[2], w.Length > 3 ? string.Join(" ", w.Skip(3)) : null);
                break;
            case "key":
                Engine.PressKey(KeyCode.Escape);
                Engine.Step(Step);
                break;
            case "pause":
            case "resume":
                Engine.Pause(w[0] == "pause");
                break;
            case "screen":
                Console.WriteLine("scene " + Engine.Scene);
                foreach (Component c in Engine.Components().Where(c => c.gameObject.activeInHierarchy))
                {
                    if (c is UILabel label) Console.WriteLine("  " + c.name + ": " + label.text);
                    else if (c is UISprite sprite) Console.WriteLine("  " + c.name + ": " + sprite.spriteName + " " + sprite.fillAmount.ToString("0.##", CultureInfo.InvariantCulture));
                    else if (c is Light light) Console.WriteLine("  " + c.name + ": intensity " + light.intensity.ToString("0.##", CultureInfo.InvariantCulture));
                }
                Musa hero = Engine.Components().OfType<Musa>().FirstOrDefault();
                foreach (Monster m in Engine.Components().OfType<Monster>().OrderBy(m => m.transform.position.x))
                    Console.WriteLine("  Monster: x " + (m.transform.position.x - hero.transform.position.x).ToString("0.00", CultureInfo.InvariantCulture));
                break;
            default:
                Console.WriteLine("unknown command " + w[0]);
                break;
        }
    }
}
