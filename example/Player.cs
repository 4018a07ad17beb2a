// Turns a typed line into the player's input, or a physics contact, and steps the frame loop.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Player
{
    /// <summary>
    /// One frame at 30 frames per second; tap, hit, fall and key each end with one step of this
    /// length.
    /// </summary>
    public const float Frame = 1 / 30f;

    public static void Run(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        Console.WriteLine("> " + line);
        // The next two words are object names (none for key and wait). Each is found with
        // GameObject.Find, so only active objects match; swipe's seconds is the fourth word and is
        // not looked up.
        GameObject[] named = w.Skip(1).Take(w[0] == "key" || w[0] == "wait" ? 0 : 2).Select(GameObject.Find).ToArray();
        if (named.Contains(null))
        {
            // The index of the first missing object, plus one for the command word, points at the
            // name that was typed.
            Console.WriteLine("no active object named " + w[Array.IndexOf(named, null) + 1]);
            return;
        }
        switch (w[0])
        {
            case "tap":
                Button button = named[0].GetComponent<Button>();
                if (button != null) button.onClick.Invoke();
                else named[0].GetComponent<Toggle>().isOn = !named[0].GetComponent<Toggle>().isOn;
                break;
            case "swipe":
                Swipe(named[0], named[1], w.Length > 3 ? float.Parse(w[3], CultureInfo.InvariantCulture) : 0.1f);
                // No extra frame here, because Swipe steps its own frames.
                return;
            case "hit":
                Collider a = named[0].GetComponent<Collider>(), b = named[1].GetComponent<Collider>();
                // If either side is a trigger, both objects get OnTriggerEnter with the other's
                // collider; otherwise both get OnCollisionEnter with a Collision made from the
                // other's collider.
                if (a.isTrigger || b.isTrigger)
                {
                    named[0].SendMessage("OnTriggerEnter", b);
                    named[1].SendMessage("OnTriggerEnter", a);
                }
                else
                {
                    named[0].SendMessage("OnCollisionEnter", new Collision(b));
                    named[1].SendMessage("OnCollisionEnter", new Collision(a));
                }
                break;
            case "fall":
                Transform level = named[0].transform;
                while (level != null && level.GetComponent<Level_Manager>() == null) level = level.parent;
                Vector3 at = named[0].transform.position;
                named[0].transform.position = new Vector3(at.x, level.position.y - 10, at.z);
                level.gameObject.SendMessage("OnTriggerEnter", named[0].GetComponent<Collider>());
                break;
            case "key":
                // Needs the exact KeyCode member name; the press lasts one Step only, because Step
                // clears the keys.
                Host.Press(Enum.Parse<KeyCode>(w[1]));
                break;
            case "wait":
                // The half-frame margin absorbs float rounding: wait 1 runs 30 frames and wait 0
                // runs none.
                for (float t = Frame; t < float.Parse(w[1], CultureInfo.InvariantCulture) + Frame / 2; t += Frame) Host.Step(Frame);
                return;
            case "show":
                Show();
                return;
            default:
                Console.WriteLine("commands: tap NAME, swipe BALL TARGET [SECONDS], hit A B, fall NAME, key NAME, wait SECONDS, show");
                return;
        }
        Host.Step(Frame);
    }

    // A finger touches the ball, moves over the target for the given time and lets go there.
    static void Swipe(GameObject ball, GameObject target, float seconds)
    {
        Vector3 over = Camera.main.WorldToScreenPoint(target.transform.position);
        Host.Touch(Camera.main.WorldToScreenPoint(ball.transform.position), TouchPhase.Began);
        Host.Step(Frame);
        Host.Touch(over, TouchPhase.Moved);
        // This is one long frame whose deltaTime is the whole swipe time; each phase's touch lasts
        // one Step, because Step clears the touches.
        Host.Step(seconds);
        Host.Touch(over, TouchPhase.Ended);
        Host.Step(Frame);
    }

    static void Show()
    {
        Transform canvas = GameObject.Find("Canvas").transform;
        for (int i = 0; i < canvas.childCount; i++)
        {
            GameObject panel = canvas.GetChild(i).gameObject;
            // Active Canvas children that are neither labels nor bare buttons count as dialogs; a
            // Button that also has an Image, such as DownloadImage, still counts.
            if (panel.activeSelf && panel.GetComponent<Text>() == null && (panel.GetComponent<Button>() == null || panel.GetComponent<Image>() != null))
            {
                Console.WriteLine("[dialog] " + panel.name);
            }
        }
        foreach (Text label in UnityEngine.Object.FindObjectsOfType<Text>()) Console.WriteLine("[label] " + label.name + ": " + label.text);
    }
}
