/*
 * Checks the modifier handler by capturing the console: the constructor swaps Console.Out for a
 * StringWriter, so the stub's Debug.Log messages for applied and ended effects land in log, and
 * Dispose puts the first writer back. The tests then search the captured text after running
 * frames.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class ModifierTests : Play, IDisposable
{
    readonly StringWriter log = new StringWriter();
    readonly TextWriter console = Console.Out;

    public ModifierTests()
    {
        Console.SetOut(log);
    }

    public void Dispose()
    {
        Console.SetOut(console);
    }

    [Fact]
    public void EffectsLogTheirStartAndEndAfterTheirDuration()
    {
        Build();
        ModifierHandler hazard = scene.hazard.GetComponent<ModifierHandler>();
        hazard.ApplyDebuff(GameControl.Debuffs.inaccurate, 0.5f, 0.1f);
        hazard.ApplyBuff(GameControl.Buffs.damage, 2, 0.2f);
        Assert.Contains("Applied inaccurate at 0.5 strength for 0.1 seconds.", log.ToString());
        Assert.Contains("Applied damage at 2 strength for 0.2 seconds.", log.ToString());
        // Counted after the Build frame: four frames end neither effect, six end the 0.1-second
        // one, and the 0.2-second one needs five more.
        Frames(4);
        Assert.DoesNotContain("ended", log.ToString());
        Frames(2);
        Assert.Contains("Effect inaccurate at 0.5 ended", log.ToString());
        Assert.DoesNotContain("Effect damage", log.ToString());
        Frames(5);
        Assert.Contains("Effect damage at 2 ended", log.ToString());
    }

    [Fact]
    public void BothBoxesTickedApplyTheBuffAFrameLater()
    {
        Build();
        // The tick boxes are set by field name through Engine.SetField, after which one frame
        // applies the debuff alone and the next adds the buff.
        Engine.SetField(scene.hazard.GetComponent<ModifierHandler>(), "applyDebuff", true);
        Engine.SetField(scene.hazard.GetComponent<ModifierHandler>(), "applyBuff", true);
        Engine.Frame();
        Assert.Contains("Applied slowed", log.ToString());
        Assert.DoesNotContain("Applied speed", log.ToString());
        Engine.Frame();
        Assert.Contains("Applied speed", log.ToString());
    }
}
