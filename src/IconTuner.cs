/*
 * Recolors difficulty icons in place. Two Harmony postfixes, one on DifficultyDef.GetIconSprite
 * and one on RuleChoiceController's UpdateChoiceDisplay, send sprites through one recolor routine.
 * That routine copies the icon texture through the GPU, rereads hue, saturation and value settings
 * from the config file, and rewrites every pixel. Awake must run first, since it stores the config
 * file the routine reads.
 */
using BepInEx;
using BepInEx.Configuration;
using HarmonyLib;
using RoR2;
using RoR2.UI;
using System.IO;
using UnityEngine;

namespace Prototype
{
    [BepInPlugin(identifier, "IconTuner", version)]
    public class IconTuner : BaseUnityPlugin
    {
        public const string identifier = "icon.tuner";

        public const string version = "0.1.0";

        /// <summary>
        /// Set in Awake and read on each recolor call.
        /// </summary>
        private static ConfigFile file;

        public void Awake()
        {
            file = Config;
            Harmony.CreateAndPatchAll(GetType());
        }

        [HarmonyPatch(typeof(DifficultyDef), nameof(DifficultyDef.GetIconSprite))]
        [HarmonyPostfix]
        private static Sprite GetIconSprite(Sprite __result)
        {
            Texture2D texture = __result?.texture;

            // A null sprite or a missing texture returns the original unchanged.
            if (!texture)
            {
                return __result;
            }

            // Going through a temporary render texture lets the pixels be read even when the
            // source texture is not CPU-readable. Blit leaves that temporary active, so ReadPixels
            // reads from it and it is released afterwards.
            Graphics.Blit(texture, RenderTexture.GetTemporary(texture.width, texture.height));

            texture = new Texture2D(texture.width, texture.height, TextureFormat.RGBA32, 2, false);

            Rect rect = new Rect(0, 0, texture.width, texture.height);

            texture.ReadPixels(rect, 0, 0);

            RenderTexture.ReleaseTemporary(RenderTexture.active);

            RenderTexture.active = null;

            try
            {
                // Reloading on every call picks up file edits. A missing file clears the loaded
                // entries, so the Bind calls fall back to their defaults.
                file.Reload();
            }

            catch (FileNotFoundException)
            {
                file.Clear();
            }

            // Maps 0–360 degrees onto Unity's 0–1 hue; the default 50 gives about 0.139.
            float hue = file.Bind("Color", "Hue", 50.0f, new ConfigDescription(string.Empty, new AcceptableValueRange<float>(0, 360))).Value / 360.0f;

            // Becomes a multiplier from 0 to 2; the default 80 gives 1.6, so a pixel with s 0.5
            // ends at 0.8.
            float saturation = file.Bind("Color", "Saturation", 80.0f, new ConfigDescription(string.Empty, new AcceptableValueRange<float>(0, 100))).Value / 50.0f;

            // Becomes an offset from -0.5 to 0.5; the default 50 gives 0, which leaves brightness
            // as it is.
            float value = file.Bind("Color", "Value", 50.0f, new ConfigDescription(string.Empty, new AcceptableValueRange<float>(0, 100))).Value / 100.0f - 0.5f;

            for (int x = 0; x < texture.width; x++)
            {
                for (int y = 0; y < texture.height; y++)
                {
                    Color pixel = texture.GetPixel(x, y);

                    float alpha = pixel.a;

                    Color.RGBToHSV(pixel, out _, out float s, out float v);

                    // Each pixel's own hue is dropped for the configured one, while its saturation
                    // and value keep its shading.
                    pixel = Color.HSVToRGB(hue, saturation * s, v + value);

                    pixel.a = alpha;

                    texture.SetPixel(x, y, pixel);
                }
            }

            // Uploads the edited pixels to the GPU.
            texture.Apply();

            return Sprite.Create(texture, rect, __result.pivot);
        }

        [HarmonyPatch(typeof(RuleChoiceController), "UpdateChoiceDisplay")]
        [HarmonyPostfix]
        private static void UpdateChoiceDisplay(RuleChoiceController __instance)
        {
            var image = __instance.image;

            if (image)
            {
                var choice = __instance.choiceDef;

                // Only a null choice or a difficulty choice is recolored.
                if (choice == null || choice.difficultyIndex != DifficultyIndex.Invalid)
                {
                    image.sprite = GetIconSprite(image.sprite);
                }
            }
        }
    }
}
