using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Gives texts the fonts the language table names. Fonts are loaded from Resources/Fonts once
/// each.
/// </summary>
public class FontManagerUtility
{
    public static FontManagerUtility instance = new FontManagerUtility();

    Dictionary<EnumData.FontTextType, Font> loadedFonts = new Dictionary<EnumData.FontTextType, Font>();

    /// <summary>
    /// none leaves the text's font as it is.
    /// </summary>
    public void ChangeTextFont(Text text, EnumData.FontTextType fontName)
    {
        if (fontName == EnumData.FontTextType.none)
        {
            return;
        }

        if (!loadedFonts.ContainsKey(fontName))
        {
            loadedFonts[fontName] = Resources.Load<Font>("Fonts/" + fontName.ToString());
        }
        text.font = loadedFonts[fontName];
    }
}
