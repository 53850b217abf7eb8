// A stand-in for the game, BepInEx and Unity.
using BepInEx.Configuration;
using IniParser.Model;
using IniParser.Parser;
using System;
using System.IO;
using System.Numerics;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace BepInEx
{
    public class BepInPlugin : Attribute
    {
        public BepInPlugin(string GUID, string Name, string Version) => this.GUID = GUID;

        public string GUID { get; }
    }

    public class BaseUnityPlugin
    {
        public ConfigFile Config { get; }

        protected BaseUnityPlugin()
        {
            Directory.CreateDirectory("BepInEx/config");
            Config = new ConfigFile($"BepInEx/config/{GetType().GetCustomAttribute<BepInPlugin>().GUID}.cfg");
        }
    }
}

namespace BepInEx.Configuration
{
    public record ConfigEntry<T>(T Value);

    public record ConfigDescription(string Description, AcceptableValueRange<float> AcceptableValues);

    public record AcceptableValueRange<T>(T MinValue, T MaxValue);

    public class ConfigFile(string path)
    {
        private IniData data = new();

        public void Reload() => data = new IniDataParser().Parse(File.ReadAllText(path));

        public void Clear() => data = new();

        public ConfigEntry<float> Bind(string section, string key, float defaultValue, ConfigDescription description)
        {
            if (data[section][key] == null)
            {
                data[section][key] = defaultValue.ToString();
                File.WriteAllText(path, data.ToString());
            }

            return new(Math.Clamp(float.Parse(data[section][key]), description.AcceptableValues.MinValue, description.AcceptableValues.MaxValue));
        }
    }
}

namespace HarmonyLib
{
    public static class HarmonyExtensions
    {
        extension(Harmony)
        {
            public static void CreateAndPatchAll(Type type) => new Harmony(type.FullName).CreateClassProcessor(type).Patch();
        }
    }
}

namespace UnityEngine
{
    public class Object
    {
        /// <summary>
        /// Only a null check; Unity also gives false for a destroyed object.
        /// </summary>
        public static implicit operator bool(Object value) => value != null;
    }

    public enum TextureFormat { RGBA32 }

    public record struct Rect(float x, float y, float width, float height);

    public record struct Color(float r, float g, float b, float a)
    {
        /// <summary>
        /// Hue is always 0 here, unlike Unity, which computes it.
        /// </summary>
        public static void RGBToHSV(Color color, out float h, out float s, out float v)
        {
            v = Math.Max(color.r, Math.Max(color.g, color.b));
            s = v == 0 ? 0 : (v - Math.Min(color.r, Math.Min(color.g, color.b))) / v;
            h = 0;
        }

        public static Color HSVToRGB(float h, float s, float v)
        {
            float Channel(int n) => v - v * s * Math.Clamp(Math.Min((n + h * 6) % 6, 4 - (n + h * 6) % 6), 0, 1);

            return new Color(Channel(5), Channel(3), Channel(1), 1);
        }
    }

    public class Texture2D : Object
    {
        public int width, height;

        internal Color[] pixels;

        public Texture2D(int width, int height, TextureFormat format, int mipCount, bool linear) => (this.width, this.height, pixels) = (width, height, new Color[width * height]);

        public Color GetPixel(int x, int y) => pixels[y * width + x];

        public void SetPixel(int x, int y, Color color) => pixels[y * width + x] = color;

        /// <summary>
        /// Ignores the rect and offsets and copies the whole active render texture; Unity reads
        /// only that region to that position.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) => RenderTexture.active.pixels.CopyTo(pixels, 0);

        /// <summary>
        /// Empty here; in Unity it uploads pixel changes to the GPU.
        /// </summary>
        public void Apply() { }
    }

    public class RenderTexture(int width, int height) : Texture2D(width, height, TextureFormat.RGBA32, 1, false)
    {
        public static RenderTexture active;

        public static RenderTexture GetTemporary(int width, int height) => new(width, height);

        public static void ReleaseTemporary(RenderTexture temporary) { }
    }

    public static class Graphics
    {
        public static void Blit(Texture2D source, RenderTexture dest) => source.pixels.CopyTo((RenderTexture.active = dest).pixels, 0);
    }

    public record Sprite(Texture2D texture, Vector2 pivot)
    {
        /// <summary>
        /// The rect is ignored, so the sprite covers the whole texture, unlike Unity.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new(texture, pivot);
    }
}

namespace UnityEngine.UI
{
    public class Image : Object
    {
        public Sprite sprite;
    }
}

namespace RoR2
{
    public enum DifficultyIndex { Invalid = -1, Normal }

    public class DifficultyDef(Sprite icon)
    {
        public Sprite GetIconSprite() => icon;
    }

    public record RuleChoiceDef(Sprite sprite, DifficultyIndex difficultyIndex);
}

namespace RoR2.UI
{
    public class RuleChoiceController
    {
        public Image image = new();

        public RuleChoiceDef choiceDef;

        public void SetChoice(RuleChoiceDef choice)
        {
            choiceDef = choice;
            UpdateChoiceDisplay();
        }

        private void UpdateChoiceDisplay() => image.sprite = choiceDef?.sprite ?? image.sprite;
    }
}
