/*
 * Draws up to two progress strips over the research main button after its normal drawing, only
 * when the Anomaly expansion is active. The static constructor applies every Harmony patch in the
 * assembly at startup, which installs the postfix on MainButtonWorker.DoButton. For each knowledge
 * category, the postfix finds the first unfinished current anomaly project and paints its progress
 * over a quarter-height strip: basic at the bottom, advanced at the top.
 */
using HarmonyLib;
using RimWorld;
using UnityEngine;
using Verse;

namespace AnomalyResearchBar
{
    [StaticConstructorOnStartup]
    public static class AnomalyResearchBarMod
    {
        static AnomalyResearchBarMod()
        {
            var harmony = new Harmony("com.zallera.anomalyresearchbar");
            harmony.PatchAll();
            Log.Message("[AnomalyResearchBar] Initialized.");
        }
    }

    [HarmonyPatch(typeof(MainButtonWorker), nameof(MainButtonWorker.DoButton))]
    public static class Patch_MainButtonWorker_DoButton
    {
        public static void Postfix(MainButtonWorker __instance, Rect rect)
        {
            // The postfix runs after every main button is drawn, so it returns early unless this
            // is the research button.
            if (__instance.def != MainButtonDefOf.Research) return;
            if (!ModsConfig.AnomalyActive) return;

            // Bottom bar if Anomaly Basic exists
            ResearchProjectDef basicProject = GetActiveAnomalyProject(KnowledgeCategoryDefOf.Basic);
            if (basicProject != null && !basicProject.IsFinished)
            {
                // For a button 40 high at y 0, the strip spans y 30 to 40, flush with the bottom
                // edge.
                Rect basicBarRect = new Rect(rect.x, rect.yMax - rect.height * 0.25f, rect.width, rect.height * 0.25f);
                DrawAnomalyBar(basicBarRect, basicProject.ProgressPercent, BasicBarColor);
            }

            // Top bar if Anomaly Advanced exists
            ResearchProjectDef advancedProject = GetActiveAnomalyProject(KnowledgeCategoryDefOf.Advanced);
            if (advancedProject != null && !advancedProject.IsFinished)
            {
                Rect advBarRect = new Rect(rect.x, rect.y, rect.width, rect.height * 0.25f);
                DrawAnomalyBar(advBarRect, advancedProject.ProgressPercent, AdvancedBarColor);
            }
        }

        private static void DrawAnomalyBar(Rect barRect, float progress, Color fillColor)
        {
            GUI.color = BarBgColor;
            GUI.DrawTexture(barRect, BaseContent.WhiteTex);

            // The fill width is barRect.width times progress, so 0.5 on a 100-wide strip fills 50
            // from the left.
            if (progress > 0f)
            {
                Rect progressRect = new Rect(barRect.x, barRect.y, barRect.width * progress, barRect.height);
                GUI.color = fillColor;
                GUI.DrawTexture(progressRect, BaseContent.WhiteTex);
            }

            // Resetting the shared GUI color keeps later IMGUI drawing from being tinted.
            GUI.color = Color.white;
        }

        private static ResearchProjectDef GetActiveAnomalyProject(KnowledgeCategoryDef category)
        {
            var projs = Find.ResearchManager.CurrentAnomalyKnowledgeProjects;
            if (projs == null) return null;
            
            foreach (var cp in projs)
            {
                // The first matching entry wins, and no match yields null.
                if (cp.category == category && cp.project != null && !cp.project.IsFinished)
                {
                    return cp.project;
                }
            }
            return null;
        }

        private static readonly Color BasicBarColor = new Color(0.4f, 0.2f, 0.7f, 0.6f);
        private static readonly Color AdvancedBarColor = new Color(0.7f, 0.1f, 0.3f, 0.6f);
        private static readonly Color BarBgColor = new Color(0.1f, 0.1f, 0.1f, 0.5f);
    }
}
