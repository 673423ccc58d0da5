using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

// Does the host's part, which Unity plays for these scripts: builds the level and runs frames from typed lines.
// A line holds key names (KeyCode) and, optionally, how many frames to hold them; an empty line runs
// one frame with nothing held. A key held on two lines in a row is one press.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
var level = new Level();
Print();
string line;
while ((line = Console.ReadLine()) != null)
{
    var keys = new List<KeyCode>();
    int frames = 1;
    string unknown = null;
    foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
    {
        if (int.TryParse(word, out int count)) frames = count;
        else if (Enum.TryParse(word, out KeyCode key)) keys.Add(key);
        else unknown = word;
    }
    if (unknown != null)
    {
        Console.WriteLine($"unknown key '{unknown}': line skipped");
        continue;
    }
    for (int i = 0; i < frames; i++) Engine.RunFrame(keys.ToArray());
    Print();
}

void Print()
{
    GameObject player = Level.player;
    Console.WriteLine($"t={Time.time:F2}s");
    if (player == null)
        Console.WriteLine($"  player: gone, respawn in {level.respawnManager.timeLeft:F2}s");
    else
    {
        var move = player.GetComponent<CharcterMovement>();
        var anim = player.GetComponent<Animator>();
        Console.WriteLine($"  player {Xy(player)} velocity {player.GetComponent<Rigidbody2D>().velocity} facing {(move.facingRight ? "right" : "left")}"
            + $" Grounded={anim.GetBool("Grounded")} WallSliding={anim.GetBool("WallSliding")} Sliding={anim.GetBool("Sliding")} jumpsLeft={move.jumpsLeft} alive");
        GameObject room = player.GetComponent<CurrentRoom>().currentRoom;
        Console.WriteLine($"  room {(room == null ? "none" : room.name)}" + (player.transform.parent == null ? "" : $", riding {player.transform.parent.gameObject.name}"));
    }
    Console.WriteLine($"  camera {level.camera.transform.position} room camera {level.roomCamera.transform.position}");
    GameObject clone = Engine.scene.FirstOrDefault(o => o.name == "Clone");
    Console.WriteLine($"  clone {(clone == null ? "none" : $"{Xy(clone)} scale x {clone.transform.localScale.x}")}  countdown {level.countdownText.text}");
    var others = Engine.scene.Except(level.fixedParts).Where(o => o != player && o != clone && o != level.camera && o != level.roomCamera);
    Console.WriteLine("  objects: " + string.Join(", ", others.Select(o => o.name + " " + Xy(o)
        + (o == level.saw ? $" angle {o.transform.rotation.eulerAngles.z:F0}" : ""))));
}

static string Xy(GameObject o) => $"({o.transform.position.x:F2}, {o.transform.position.y:F2})";
