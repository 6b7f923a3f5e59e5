/*
 * Tests the bar by running the host with arguments and comparing the console lines it writes
 * against expected draw calls.
 */
using System;
using System.IO;
using RimWorld;
using UnityEngine;
using Verse;
using Xunit;

public class BarTests
{
    static readonly StringWriter Output = new StringWriter();
    static readonly string[] StartOutput;

    static BarTests()
    {
        Console.SetOut(Output);
        // A class constructor runs only once per process, so only this first Main call carries the
        // start-up log line.
        StartOutput = Lines(() => Host.Main());
    }

    static string[] Lines(Action draw)
    {
        Output.GetStringBuilder().Clear();
        draw();
        // TrimEnd drops the final newline, so no empty last element is counted.
        return Output.ToString().TrimEnd().Split('\n');
    }

    [Fact]
    public void StartUpLogsAndInstallsThePostfix()
    {
        Assert.Equal("[AnomalyResearchBar] Initialized.", StartOutput[0]);
        // Two buttons plus one strip's background and fill give four lines; no second start-up
        // line appears.
        Assert.Equal(4, Lines(() => Host.Main("on", "Basic:1/2")).Length);
    }

    [Fact]
    public void DrawsBasicAtTheBottomAndAdvancedAtTheTop()
    {
        // Basic 30/100 fills 30 of 100 width at y 30 (bottom 40 minus height 10); Advanced 50/100
        // fills 50 at y 0.
        Assert.Equal(new[]
        {
            "Button (0, 0, 100, 40)",
            "DrawTexture (0, 30, 100, 10) RGBA(0.1, 0.1, 0.1, 0.5)",
            "DrawTexture (0, 30, 30, 10) RGBA(0.4, 0.2, 0.7, 0.6)",
            "DrawTexture (0, 0, 100, 10) RGBA(0.1, 0.1, 0.1, 0.5)",
            "DrawTexture (0, 0, 50, 10) RGBA(0.7, 0.1, 0.3, 0.6)",
            "Button (100, 0, 100, 40)",
        }, Lines(() => Host.Main("on", "Basic:30/100", "Advanced:50/100")));
        Assert.Equal(Color.white, GUI.color);
    }

    [Fact]
    public void DrawsNoStripsWhileAnomalyIsOffOrWithoutAProjectList()
    {
        Assert.Equal(2, Lines(() => Host.Main("off", "Basic:30/100")).Length);
        ModsConfig.AnomalyActive = true;
        Find.ResearchManager.CurrentAnomalyKnowledgeProjects = null;
        // A null project list leaves only the two button lines.
        Assert.Equal(2, Lines(Host.DrawMainButtons).Length);
    }

    [Fact]
    public void SkipsNullAndFinishedProjectsAndDrawsNoFillAtZero()
    {
        Host.Main("on", "Basic:100/100", "Basic:20/100", "Basic:60/100", "Advanced:0/100");
        Find.ResearchManager.CurrentAnomalyKnowledgeProjects.Insert(0, new AnomalyKnowledgeProject { category = KnowledgeCategoryDefOf.Basic });
        string[] lines = Lines(Host.DrawMainButtons);
        Assert.StartsWith("DrawTexture (0, 30, 20, 10)", lines[2]);
        // Two buttons, the Basic background and its 20-wide fill, and the Advanced background
        // without fill at zero progress give five lines.
        Assert.Equal(5, lines.Length);
    }
}
