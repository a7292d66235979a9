// Does the engine's part: builds the objects that the scene would hold and runs a frame a line of input.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class Scene
{
    public readonly GameObject player = new GameObject("Player");
    public readonly GameObject ground = new GameObject("Ground");
    /// <summary>
    /// The stub stores the constructor argument as the tag, so this object is tagged "Untagged".
    /// </summary>
    public readonly GameObject intro = new GameObject("Untagged");
    /// <summary>
    /// Buttons held on the previous frame. It starts empty, so any button in the first line counts
    /// as pressed that frame.
    /// </summary>
    private string[] _held = { };

    public Scene()
    {
        player.AddComponent<Rigidbody>();
        player.AddComponent<Collider>();
        player.AddComponent<MeshRenderer>().material = new Material { name = "Default" };
        Player script = player.AddComponent<Player>();
        // Private fields that the inspector would fill are set by reflection. This must happen
        // before Awake is sent below, because the scripts may read them there.
        Serialize(script, "_speed", 5f);
        Serialize(script, "_jumpForce", 5f);
        Serialize(script, "_rewindMaterial", new Material { name = "Rewind" });
        ground.AddComponent<Collider>();
        intro.AddComponent<Collider>();
        intro.AddComponent<Animator>();
        intro.AddComponent<Intro>();
        // Awake goes to every object before Start, and always in the order player, ground, intro.
        Send("Awake");
        Send("Start");
    }

    public void Frame(string line)
    {
        string[] words = line.Split(' ');
        // Only "Jump" and "Rewind" count as buttons, and a word repeated on one line counts once.
        string[] held = words.Intersect(new[] { "Jump", "Rewind" }).ToArray();
        // "right right left" gives 1, and "left right" gives 0.
        Input.horizontal = words.Count(w => w == "right") - words.Count(w => w == "left");
        // If the last frame held Rewind and this one holds Jump, Jump is down and Rewind is up. A
        // button held on both frames is in neither list.
        Input.buttonsDown = held.Except(_held).ToArray();
        Input.buttonsUp = _held.Except(held).ToArray();
        _held = held;
        // Trigger entries are sent before Update, so Update sees them in the same frame.
        if (words.Contains("ground")) Enter(ground);
        if (words.Contains("intro")) Enter(intro);
        Send("Update");
        // With time scale 2 this runs two physics steps, and with 0.5 it runs one, since 0 < 0.5.
        // A time scale of 0 runs none.
        for (int step = 0; step < Time.timeScale; step++)
        {
            PhysicsStep();
        }
    }

    public override string ToString() =>
        $"position {player.transform.position} velocity {player.GetComponent<Rigidbody>().velocity} timeScale {Time.timeScale} " +
        $"material {player.GetComponent<MeshRenderer>().material.name} Interaction {intro.GetComponent<Animator>().GetInteger("Interaction")}";

    private static void Serialize(Player script, string field, object value)
    {
        typeof(Player).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
    }

    private void Enter(GameObject trigger)
    {
        // Each side gets OnTriggerEnter with the other side's collider.
        player.SendMessage("OnTriggerEnter", trigger.GetComponent<Collider>());
        trigger.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
    }

    private void Send(string message)
    {
        foreach (GameObject gameObject in new[] { player, ground, intro })
        {
            gameObject.SendMessage(message);
        }
    }

    private void PhysicsStep()
    {
        Send("FixedUpdate");
        Rigidbody body = player.GetComponent<Rigidbody>();
        // A kinematic body still receives FixedUpdate but gets no gravity and does not move.
        if (body.isKinematic) return;

        // Velocity is updated before position with a 0.02 s step, so each step takes 0.1962 from
        // the vertical speed.
        body.velocity.y -= 9.81f * 0.02f;
        body.transform.position += 0.02f * body.velocity;
        // The ground is the plane y = 0: falling below it snaps the body back and stops its
        // vertical motion.
        if (body.transform.position.y < 0)
        {
            body.transform.position.y = 0;
            body.velocity.y = 0;
        }
    }
}

public static class Program
{
    public static void Main()
    {
        Scene scene = new Scene();
        string line;
        // ReadLine returns null at the end of input, which ends the loop. The state is printed
        // after each frame.
        while ((line = Console.ReadLine()) != null)
        {
            scene.Frame(line);
            Console.WriteLine(scene);
        }
    }
}
