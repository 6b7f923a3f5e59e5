// Stand-in for the host game (RimWorld, Verse) and its engine (UnityEngine), with the host's start.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using RimWorld;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's Rect, whose text names each field, this prints bare numbers, which the tests
    /// compare against.
    /// </summary>
    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height)
        {
            this.x = x; this.y = y; this.width = width; this.height = height;
        }
        public float yMax => y + height;
        public override string ToString() => $"({x}, {y}, {width}, {height})";
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a)
        {
            this.r = r; this.g = g; this.b = b; this.a = a;
        }
        public static Color white => new Color(1f, 1f, 1f, 1f);
        public override string ToString() => $"RGBA({r}, {g}, {b}, {a})";
    }

    public class Texture2D
    {
    }

    public static class GUI
    {
        public static Color color = Color.white;
        /// <summary>
        /// Unlike Unity, which draws the texture, this stub ignores the image and only writes the
        /// rectangle and the current GUI.color to the console.
        /// </summary>
        public static void DrawTexture(Rect position, Texture2D image) => Console.WriteLine($"DrawTexture {position} {color}");
    }
}

namespace Verse
{
    public class StaticConstructorOnStartup : Attribute
    {
    }

    public static class Log
    {
        /// <summary>
        /// Writes to the console, where RimWorld's Log.Message writes to the game's log.
        /// </summary>
        public static void Message(string text) => Console.WriteLine(text);
    }

    public static class ModsConfig
    {
        public static bool AnomalyActive;
    }

    public static class BaseContent
    {
        public static readonly UnityEngine.Texture2D WhiteTex = new UnityEngine.Texture2D();
    }

    public static class Find
    {
        public static ResearchManager ResearchManager = new ResearchManager();
    }

    public static class Host
    {
        // Arguments: on|off, then projects as Category:progress/cost.
        public static void Main(params string[] args)
        {
            var mod = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AnomalyResearchBar.dll"));
            foreach (var type in mod.GetTypes())
            {
                if (type.IsDefined(typeof(StaticConstructorOnStartup), false)) RuntimeHelpers.RunClassConstructor(type.TypeHandle);
            }
            ModsConfig.AnomalyActive = args.Length > 0 && args[0] == "on";
            var projects = Find.ResearchManager.CurrentAnomalyKnowledgeProjects = new List<AnomalyKnowledgeProject>();
            for (int i = 1; i < args.Length; i++)
            {
                string[] parts = args[i].Split(':', '/');
                projects.Add(new AnomalyKnowledgeProject
                {
                    category = parts[0] == "Advanced" ? KnowledgeCategoryDefOf.Advanced : KnowledgeCategoryDefOf.Basic,
                    project = new ResearchProjectDef { progress = float.Parse(parts[1]), cost = float.Parse(parts[2]) },
                });
            }
            DrawMainButtons();
        }

        public static void DrawMainButtons()
        {
            new MainButtonWorker { def = MainButtonDefOf.Research }.DoButton(new UnityEngine.Rect(0f, 0f, 100f, 40f));
            new MainButtonWorker { def = new MainButtonDef() }.DoButton(new UnityEngine.Rect(100f, 0f, 100f, 40f));
        }
    }
}

namespace RimWorld
{
    public class MainButtonDef
    {
    }

    public static class MainButtonDefOf
    {
        public static MainButtonDef Research = new MainButtonDef();
    }

    public class MainButtonWorker
    {
        public MainButtonDef def;
        /// <summary>
        /// Only writes the rectangle to the console instead of drawing a button, and ignores def.
        /// </summary>
        public virtual void DoButton(UnityEngine.Rect rect) => Console.WriteLine($"Button {rect}");
    }

    public class KnowledgeCategoryDef
    {
    }

    public static class KnowledgeCategoryDefOf
    {
        public static KnowledgeCategoryDef Basic = new KnowledgeCategoryDef(), Advanced = new KnowledgeCategoryDef();
    }

    public class AnomalyKnowledgeProject
    {
        public KnowledgeCategoryDef category;
        public ResearchProjectDef project;
    }

    public class ResearchManager
    {
        public List<AnomalyKnowledgeProject> CurrentAnomalyKnowledgeProjects;
    }

    public class ResearchProjectDef
    {
        public float progress, cost;
        public bool IsFinished => progress >= cost;
        public float ProgressPercent => progress / cost;
    }
}
