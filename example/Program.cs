/*
 * Reads set-up flags and key=value pairs from the command line, builds a TankScene and runs one
 * set-up frame. Each line of standard input then becomes one or more Engine frames, with the named
 * keys held and scene events injected before each frame. After every frame the status line is
 * rebuilt from the scene and printed only when it differs from the last one printed, so quiet
 * frames print nothing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: builds the scene, then runs one frame for each line of standard input, holding the
/// inputs the line names, and prints the tank's status whenever it changes.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        // Token values are parsed and Status is formatted with a dot as the decimal mark, so "0.5"
        // reads and prints the same on every machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        int[] ammo = null;
        // Only arguments containing "=" are pairs: "ammo=3,0,2" becomes the WeaponCount array, and
        // any other key is stored in PlayerPrefs before any script starts. The bare flags below
        // must each match a whole argument.
        foreach (string arg in args.Where(a => a.Contains('=')))
        {
            string[] pair = arg.Split('=', 2);
            if (pair[0] == "ammo")
            {
                ammo = pair[1].Split(',').Select(int.Parse).ToArray();
            }
            else
            {
                PlayerPrefs.SetString(pair[0], pair[1]);
            }
        }
        TankScene scene = new TankScene(args.Contains("wheels"), args.Contains("suppressed"),
            args.Contains("Versus") ? GameControl.GameMode.Versus : GameControl.GameMode.Solo);

        //The first frame starts every script; the counts the menus would grant are set after it
        Engine.Frame();
        if (ammo != null)
        {
            scene.inventory.WeaponCount = ammo;
        }
        int frame = 1;
        string shown = null;
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // A line such as "w mouse x25" holds W and the left button for 25 frames; a line
            // without an xN suffix runs once.
            List<string> tokens = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).ToList();
            int repeat = 1;
            if (tokens.Count > 0 && tokens[^1].StartsWith('x') && int.TryParse(tokens[^1].Substring(1), out repeat))
            {
                tokens.RemoveAt(tokens.Count - 1);
            }
            for (int i = 0; i < repeat; i++)
            {
                List<string> held = new List<string>();
                float wheel = 0;
                foreach (string token in tokens)
                {
                    string[] parts = token.Split(':');
                    // A token is a name or name:value; a missing or unparsable value reads as 0,
                    // so a bare "hit" is a collision at zero speed.
                    float value = parts.Length > 1 && float.TryParse(parts[1], out float number) ? number : 0;
                    switch (parts[0])
                    {
                        // Held keys are gathered afresh for every frame, so any key not named on
                        // the line counts as released.
                        case "w": case "a": case "s": case "d": case "space": case "i": held.Add(token); break;
                        case "mouse": held.Add("mouse 0"); break;
                        case "wheel": wheel = value; break;
                        // The value is an index into GameControl.WeaponList, matched against the
                        // entries currently in the item list.
                        case "hover": case "click":
                            InventoryWeapon entry = scene.Entry((int)value);
                            if (entry == null) Console.WriteLine("no entry shown for weapon " + (int)value);
                            else if (parts[0] == "hover") entry.HoverOver();
                            else entry.ClickOn();
                            break;
                        // The value becomes the y component of the relative velocity, and every
                        // script on the tank that has OnCollisionEnter receives it.
                        case "hit": scene.tank.SendMessage("OnCollisionEnter", new Collision(new Vector3(0, value, 0), new GameObject("Obstacle"))); break;
                        case "leave": scene.tank.SendMessage("OnCollisionExit", new Collision(new Vector3(), new GameObject("Obstacle"))); break;
                        case "debuff": Engine.SetField(scene.hazard.GetComponent<ModifierHandler>(), "applyDebuff", true); break;
                        case "buff": Engine.SetField(scene.hazard.GetComponent<ModifierHandler>(), "applyBuff", true); break;
                        default: Console.WriteLine("unknown input: " + token); break;
                    }
                }
                // Every token on the line is applied before this frame runs, so a click and a key
                // on one line land in the same frame.
                Engine.Frame(wheel, held.ToArray());
                string status = Status(scene);
                if (status != shown)
                {
                    // Frames are counted from 1, leaving out the set-up frame, and t is that count
                    // times the step, so frame 50 prints t=1.00 at 0.02 seconds a frame.
                    Console.WriteLine("frame " + frame + " t=" + (frame * Engine.deltaTime).ToString("0.00") + " | " + status);
                    shown = status;
                }
                frame++;
            }
        }
    }

    static string Status(TankScene scene)
    {
        Initialization tank = scene.state;
        int weapon = scene.shooting.weapon;
        // Only fired projectiles have parentTank set, which leaves out the prefabs; the last
        // element is the one added most recently.
        WeaponBasic[] projectiles = UnityEngine.Object.FindObjectsOfType<WeaponBasic>().Where(p => p.parentTank != null).ToArray();
        string shot = projectiles.Length == 0 ? "" : " last damage " + projectiles[^1].damage + " speed " + projectiles[^1].speed.ToString("0.##");
        WheelInfos axle = scene.FirstAxle;
        // Destruction is checked first, so a tank whose wheel set was destroyed reports that
        // instead of its old torques.
        string wheels = Engine.IsDestroyed(axle.leftWheel.gameObject) ? "wheels destroyed" :
            "motor " + axle.leftWheel.motorTorque + "/" + axle.rightWheel.motorTorque + " brake " + axle.leftWheel.brakeTorque + "/" + axle.rightWheel.brakeTorque
            + " steer " + axle.leftWheel.steerAngle + "/" + axle.rightWheel.steerAngle;
        // reloadTime is clamped at 0 for display, so a timer that has run below zero still prints
        // 0.0.
        return "speed " + tank.velocity.ToString("0.##")
            + " | weapon " + GameControl.WeaponList[weapon].GetComponent<WeaponBasic>().weaponName + " ammo " + string.Join(",", scene.inventory.WeaponCount)
            + " | power " + tank.power.ToString("0.0") + " reload " + Math.Max(tank.reloadTime, 0).ToString("0.0")
            + " | projectiles " + projectiles.Length + shot
            + " | flash " + (scene.muzzleFlash.GetComponent<MeshRenderer>().enabled ? "on" : "off")
            + " | inventory " + (scene.inventory.open ? "open [" + string.Join(", ", scene.Shown()) + "] y " + scene.itemList.transform.localPosition.y.ToString("0.#") : "closed")
            + " | cursor " + Cursor.lockState
            + " | health " + tank.healthCurrent.ToString("0.#") + (tank.isDead ? " dead" : "")
            + " | " + wheels;
    }
}
