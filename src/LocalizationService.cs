using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's texts by key, read once from the Resources text asset "Localization" (a CSV of key
/// and text). A key with no text comes back as itself. It lives through scene loads.
/// </summary>
public class LocalizationService : MonoSingleton<LocalizationService>
{
    Dictionary<string, string> texts;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    public string GetTextByKey(string key)
    {
        if (texts == null)
        {
            texts = new Dictionary<string, string>();
            TextAsset asset = Resources.Load<TextAsset>("Localization");
            if (asset != null)
            {
                string[,] grid = CSVReader.SplitCsvGrid(asset.text);
                for (int row = 1; row < grid.GetLength(1); row++)
                {
                    if (!string.IsNullOrEmpty(grid[0, row]) && grid.GetLength(0) > 1)
                    {
                        texts[grid[0, row]] = grid[1, row];
                    }
                }
            }
        }
        string text;
        return texts.TryGetValue(key, out text) ? text : key;
    }
}
