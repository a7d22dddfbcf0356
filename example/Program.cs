/*
 * Stands in for the Unity host for the game's scripts. BuildScene assembles the scene, which the
 * tests reuse, and Main runs one frame so every Start has run, then plays each argument as one
 * event. Play spawns what the event needs, sends the collision or trigger message by hand and
 * returns a closure that is read only after the event's own frame, so destructions and Update
 * results show. An unknown name or a value that fails to parse prints the usage line and exits
 * with 1; otherwise each event prints the score, the part count and what its closure reports.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the Unity host's part and no more: builds the scene, runs the frames and says which
/// collisions happen, one event per argument, printing what each changed.
/// </summary>
public static class Program
{
    /// <summary>
    /// Set by BuildScene; Play and the tests reach the snake and the purchase handler through these
    /// static fields, so BuildScene must run first.
    /// </summary>
    public static SnakeMovement Snake;
    public static GoogleMobileAdsDemoHandler Ads;

    // The saved count that each pickup changes.
    static readonly Dictionary<string, string> Counts = new Dictionary<string, string>
    {
        { "Dpower", "DPowerCount" }, { "Spower", "DestroyerPowerCount" }, { "Mpower", "MagnetPowerCount" },
        { "Speed", "2xSpeedPowerCount" }, { "Score", "2xScorePowerCount" }
    };

    // The scene as Unity would load it: a snake of five parts, the HUD and the controllers.
    public static void BuildScene()
    {
        new GameObject("GameController").AddComponent<GameController>();
        UIManager ui = new GameObject("UIManager").AddComponent<UIManager>();
        ui.DPowerText = Label("D Power Text");
        ui.DestroyerPowerText = Label("Destroyer Power Text");
        ui.MagnetPowerText = Label("Magnet Power Text");
        Ads = new GameObject("Ads").AddComponent<GoogleMobileAdsDemoHandler>();

        Snake = new GameObject("Snake").AddComponent<SnakeMovement>();
        Snake.As = Snake.gameObject.AddComponent<AudioSource>();
        Snake.SnakeParticle = new GameObject("Snake Particle").AddComponent<ParticleSystem>();
        Snake.PartsAmountTextMesh = new GameObject("Parts Amount Text").AddComponent<TextMesh>();
        // The inactive Body object is what AddBodyPart clones. Being inactive, it gets no Start or
        // Update from Host.RunFrame and ignores SendMessage, while its clones come out active.
        Snake.BodyPrefab = new GameObject("Body");
        Snake.BodyPrefab.SetActive(false);
        HitBoxBehavior hitBox = Snake.BodyPrefab.AddComponent<HitBoxBehavior>();
        hitBox.food = new AudioClip { name = "food" };
        hitBox.block = new AudioClip { name = "block" };
        Snake.BodyPrefab.AddComponent<Collider2D>();
        // Each part goes 0.5 below the last, so with the snake at the origin the parts sit at y 0,
        // -0.5, -1, -1.5 and -2, head first.
        for (int i = 0; i < 5; i++)
        {
            Snake.AddBodyPart();
        }
    }

    /// <summary>
    /// A HUD label that starts at "0", matching an empty saved count.
    /// </summary>
    static Text Label(string name)
    {
        Text label = new GameObject(name).AddComponent<Text>();
        label.text = "0";
        return label;
    }

    // The head, or null once no part is left.
    static Transform Head()
    {
        return Snake.BodyParts.Count > 0 ? Snake.BodyParts[0] : null;
    }

    /// <summary>
    /// Falls back to the snake's own position so Spawn still has an anchor after every part is
    /// lost.
    /// </summary>
    static Vector3 HeadPosition()
    {
        return Head() != null ? Head().position : Snake.transform.position;
    }

    // A thing of the level, with its tag and collider, the given distance ahead of the head.
    public static GameObject Spawn(string tag, float ahead)
    {
        // Spawn("Food", 0.5f) with the head at y 0 puts the food at y 0.5; the collider is what
        // Touch passes as the trigger argument.
        GameObject thing = new GameObject(tag) { tag = tag };
        thing.transform.position = HeadPosition() + new Vector3(0, ahead, 0);
        thing.AddComponent<Collider2D>();
        return thing;
    }

    // A numbered block of the given life; it starts in the next frame.
    public static AutoDestroy SpawnBlock(long life)
    {
        // AutoDestroy.Start copies life into blockLife and draws the text and colour, but it runs
        // only in the next Host.RunFrame, so callers run a frame before the first hit.
        AutoDestroy block = Spawn("SimpleBox", 1).AddComponent<AutoDestroy>();
        block.life = life;
        block.gameObject.AddComponent<SpriteRenderer>();
        block.LifeText = new GameObject("Life Text").AddComponent<TextMesh>();
        block.LifeText.transform.parent = block.transform;
        return block;
    }

    // The host's physics: the segment runs into the box; with no segment nothing does.
    public static void Collide(Transform segment, GameObject box)
    {
        if (segment != null)
        {
            // The contact point sits 0.5 above the segment: for a head at y 0 it is y 0.5, which
            // is where the tests find the snake's particle.
            Vector2 point = new Vector2(segment.position.x, segment.position.y + 0.5f);
            segment.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { transform = box.transform, contacts = new[] { new ContactPoint2D { point = point } } });
        }
    }

    // The head touches the pickup; with no part left nothing does.
    public static void Touch(GameObject pickup)
    {
        if (Head() != null)
        {
            // The message reaches every MonoBehaviour on the head, and only while the head is
            // active.
            Head().gameObject.SendMessage("OnTriggerEnter2D", pickup.GetComponent<Collider2D>());
        }
    }

    static string Sound()
    {
        // Reports the audio source's clip while it is enabled; with the Sound preference at 0 the
        // tests find it disabled and its clip null.
        return Snake.As.enabled ? "sound " + Snake.As.clip?.name : "sound off";
    }

    // Makes the event happen; what it changed is read after the event's frame.
    static Func<string> Play(string name, string value)
    {
        // Each case does its work now and defers the reading to the returned closure, and Main
        // runs the event's frame between the two. A missing value reaches int.Parse or long.Parse
        // as null and throws ArgumentNullException, which Main turns into the usage message.
        switch (name)
        {
            case "Food":
                GameObject food = Spawn("Food", 0.5f);
                food.AddComponent<FoodBehavior>().foodAmount = int.Parse(value);
                Touch(food);
                // food == null uses the engine's equality, which turns true once the frame has
                // carried out the Destroy.
                return () => $"eaten {food == null}, {Sound()}";
            case "Dpower":
            case "Spower":
            case "Mpower":
            case "Speed":
            case "Score":
                GameObject pickup = Spawn(name, 0.5f);
                Touch(pickup);
                // Read here because UIManager.Start already set _instace in Main's first frame.
                UIManager ui = UIManager._instace;
                // Counts maps the event name to its saved key, so Dpower reads DPowerCount. The
                // magnet reads true only while the saved MagnetPower flag and UIManager.isMpower
                // are both on.
                return () => $"taken {pickup == null}, {Counts[name]} {PlayerPrefs.GetInt(Counts[name], 0)}, HUD D {ui.DPowerText.text} S {ui.DestroyerPowerText.text} M {ui.MagnetPowerText.text}, magnet {PlayerPrefs.GetInt("MagnetPower", 0) == 1 && UIManager.isMpower}, {Sound()}";
            case "Box":
                GameObject box = Spawn("Box", 1);
                // With no head left, Collide receives null and nothing happens, so the box stays.
                Collide(Head(), box);
                return () => $"box stays {box != null}, {Sound()}";
            case "SimpleBox":
                AutoDestroy block = SpawnBlock(long.Parse(value));
                // This frame lets AutoDestroy.Start run before the first hit.
                Host.RunFrame();
                string trail = value;
                int hits = 0;
                // Stops once the block compares equal to null after the frame that destroyed it,
                // or once no part is left. Each pass hits with the current head and records the
                // life after that frame. In normal play, SimpleBox:4 gives the trail 4>3>2>1>0
                // after 4 hits, while the parts go from 5 to 1.
                while (block != null && Snake.BodyParts.Count > 0)
                {
                    Collide(Snake.BodyParts[0], block.gameObject);
                    Host.RunFrame();
                    hits++;
                    trail += ">" + block.life;
                }
                return () => $"life {block.life} after {hits} hits ({trail}), {Sound()}";
            case "side":
                AutoDestroy brushed = SpawnBlock(long.Parse(value));
                Host.RunFrame();
                // The second segment brushes the block instead of the head; with fewer than two
                // parts there is nothing to collide.
                Collide(Snake.BodyParts.Count > 1 ? Snake.BodyParts[1] : null, brushed.gameObject);
                return () => $"dontMove {brushed.dontMove}";
            case "near":
                // Parsed with the invariant culture, so near:1.5 means 1.5 units ahead in every
                // locale.
                GameObject near = Spawn("Food", float.Parse(value, CultureInfo.InvariantCulture));
                near.AddComponent<FoodBehavior>();
                // Nine frames here, the tenth is the event's own.
                for (int i = 0; i < 9; i++)
                {
                    Host.RunFrame();
                }
                // Unless the magnet is on, the distance stays at the spawned one; the tests find
                // food 1.5 ahead pulled closer and food 3 ahead left alone.
                return () => "distance " + Vector3.Distance(near.transform.position, HeadPosition()).ToString("0.00", CultureInfo.InvariantCulture);
            case "sound":
                // Any other value, a missing one included, counts as invalid.
                if (value != "0" && value != "1")
                {
                    return null;
                }
                PlayerPrefs.SetInt("Sound", int.Parse(value));
                return () => "Sound " + value;
            case "sku":
                // The purchase check runs when the line is printed, after the frame.
                return () => Ads.IsValidPurchase(value) ? "true" : "false";
            default:
                return null;
        }
    }

    public static int Main(string[] args)
    {
        BuildScene();
        Host.RunFrame();
        foreach (string arg in args)
        {
            // Splits at the first colon only, so a value may hold colons: sku:a:b gives the value
            // a:b. With no colon the value is null.
            string[] parts = arg.Split(':', 2);
            Func<string> changed;
            try
            {
                // Parse failures on a bad or oversized number end up as a null result, like an
                // unknown name.
                changed = Play(parts[0], parts.Length > 1 ? parts[1] : null);
            }
            catch (Exception e) when (e is FormatException || e is ArgumentNullException || e is OverflowException)
            {
                changed = null;
            }
            if (changed == null)
            {
                Console.Error.WriteLine("usage: dotnet run --project example -- [Food:N | Dpower | Spower | Mpower | Speed | Score | Box | SimpleBox:N | side:N | near:D | sound:0 | sound:1 | sku:ID]...");
                return 1;
            }
            // The event's frame: Updates, Destroys and the collision's effects settle before the
            // closure is read.
            Host.RunFrame();
            Console.WriteLine($"{arg}: score {GameController.SCORE}, parts {Snake.BodyParts.Count}, {changed()}");
        }
        return 0;
    }
}
