/*
 * Looks up recipe names by index, returning an empty string for a null array or an index past the
 * end.
 */
using UnityEngine;

public class DB_Helper : ScriptableObject
{
    public string[] recipesNames;

    public string GetName(int i) {
        if (recipesNames != null && i < recipesNames.Length)
        {
            return recipesNames[i];
        }

        return string.Empty;
    }
}
