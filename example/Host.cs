// The host's part of the Unity player: loads a scene and turns typed commands into input and frames.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public partial class Host
{
    readonly Dictionary<string, (Button button, Action click)> buttons = new Dictionary<string, (Button, Action)>();
    GameObject canvas, world;
    Text toast;
    LearnManager learn;

    /// <summary>Set when the game calls Application.Quit; PlayerPrefs are saved then.</summary>
    public bool Quit { get; private set; }

    public Host(string scene = "Game", GameSDKState state = GameSDKState.None, string prefsFile = null)
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Engine.Reset();
        if (prefsFile != null) PlayerPrefs.Load(prefsFile);
        Application.quitting += () => { PlayerPrefs.Save(); Quit = true; };
        Engine.Register("Game", () => Build(false, state));
        Engine.Register("Level", () => Build(true, state));
        Engine.LoadScene(scene);
        // The first frame is shown before any input.
        Engine.Frame();
    }

    public string Run(string line)
    {
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float s = 0;
        bool timed = w.Length == 2 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out s) && s >= 0;
        switch (w.FirstOrDefault())
        {
            case "hold" when timed: Hold(s); break;
            case "wait" when timed: Engine.Run(s); break;
            case "click" when w.Length == 2:
                if (!buttons.TryGetValue(w[1], out var b) || !b.button.gameObject.activeInHierarchy || !b.button.interactable)
                    return "no button to click: " + w[1];
                b.click();
                Engine.EndFrame();
                break;
            case "key" when w.Length == 2 && w[1] == "escape": Engine.PressKey(KeyCode.Escape); Engine.Frame(); break;
            case "focus" when w.Length == 2 && (w[1] == "on" || w[1] == "off"): Engine.Focus(w[1] == "on"); break;
            case "look": return Look();
            default: return "unknown command: " + line;
        }
        return Status();
    }

    /// <summary>A press reaches the operation panel only while it blocks raycasts; the release ends with the swing.</summary>
    void Hold(float seconds)
    {
        bool pressed = LevelManager.Instance.m_OperationCanvasGroup.blocksRaycasts;
        if (pressed)
        {
            LevelManager.Instance.OnOperationPanelDown();
            if (learn != null) learn.OnPlayerModelDown();
        }
        Engine.Run(seconds);
        if (pressed) LevelManager.Instance.OnOperationPanelUp();
        Engine.ReleaseMouse();
        int n = 0;
        do Engine.Frame(); while (PlayerController.Instance.m_IsRotateTool && ++n < 50);
    }

    public string Status()
    {
        var tool = PlayerController.Instance.PlayerToolController.transform.localScale.y;
        var panels = canvas.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf && t.name != "HUD").Select(t => t.name);
        return $"t={Time.time:F2} player={PlayerController.Instance.transform.position} tool={tool:F2} score={ScoreManager.Instance.GetScore()} gems={JewelManager.Instance.GetJewel()} panels=[{string.Join(", ", panels)}]"
            + (toast.gameObject.activeSelf ? " toast=\"" + toast.text + "\"" : "");
    }

    /// <summary>What the screen shows: the active UI, the world and the objects made from prefabs.</summary>
    public string Look()
    {
        var sb = new StringBuilder();
        Dump(sb, canvas.transform, 0, false);
        foreach (var g in Engine.objects.Where(g => g == world || (g.transform.parent == null && g.name.EndsWith("(Clone)"))).ToList())
            Dump(sb, g.transform, 0, true);
        return sb.ToString().TrimEnd();
    }

    static void Dump(StringBuilder sb, Transform t, int depth, bool inWorld)
    {
        if (!t.gameObject.activeSelf) return;
        sb.Append(' ', depth * 2).Append(t.name);
        if (inWorld || t.localPosition != Vector3.zero) sb.Append(' ').Append(inWorld ? t.position : t.localPosition);
        if (inWorld && t.localEulerAngles != Vector3.zero) sb.Append(" angles=").Append(t.localEulerAngles);
        if (inWorld && t.localScale != Vector3.one) sb.Append(" scale=").Append(t.localScale);
        foreach (var c in t.gameObject.components) sb.Append(Describe(c));
        sb.AppendLine();
        foreach (Transform child in t) Dump(sb, child, depth + 1, inWorld);
    }

    static string Describe(Component c) => c switch
    {
        Text x => $" \"{x.text}\"",
        Image x => (x.sprite ? " sprite=" + x.sprite.name : "") + (x.fillAmount < 1f ? $" fill={x.fillAmount:F2}" : ""),
        Slider x => $" value={x.value}/{x.maxValue}",
        RectTransform x when x.anchoredPosition.x != 0f => $" x={x.anchoredPosition.x:F0}",
        CanvasGroup x => $" alpha={x.alpha:F2}" + (x.blocksRaycasts ? "" : " blocked"),
        Button x when !x.interactable => " (off)",
        Animator x when x.state != null => $" [{x.state}]",
        SpriteRenderer x when x.color != Color.white => $" color=({x.color.r:F2}, {x.color.g:F2}, {x.color.b:F2})",
        Rigidbody2D x when x.bodyType == RigidbodyType2D.Dynamic => " falling",
        Behaviour x when !x.enabled => $" {x.GetType().Name}=off",
        _ => "",
    };
}
