using System.Globalization;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;

/// <summary>
/// Shows text_field without its &lt;shake=A&gt; and &lt;/shake&gt; tags and shakes the text by at most A
/// around its rest position. Text without the tag stays still.
/// </summary>
public class text_tags : MonoBehaviour
{
    public TMP_Text text;

    private float amplitude;
    private Vector2 rest;

    public string text_field
    {
        get => text.text;
        set
        {
            Match shake = Regex.Match(value, @"<shake=([0-9.]+)>(.*)</shake>");
            amplitude = shake.Success ? float.Parse(shake.Groups[1].Value, CultureInfo.InvariantCulture) : 0;
            text.text = shake.Success ? shake.Groups[2].Value : value;
            rest = rect.anchoredPosition;
        }
    }

    private RectTransform rect => (RectTransform)text.transform;

    private void Update()
    {
        if (amplitude == 0) return;
        float angle = Random.Range(0f, 360f) * Mathf.Deg2Rad;
        rect.anchoredPosition = rest + new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * Random.Range(0f, amplitude);
    }
}
