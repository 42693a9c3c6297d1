using UnityEngine;

namespace MELTALOR
{
    /// <summary>
    /// The keys of the plug-in SDKs, from Resources/SDKInfo: one name=value a line.
    /// </summary>
    public static class SDKInfo
    {
        /// <summary>
        /// Empty for an unknown name.
        /// </summary>
        public static string GetKey(string name)
        {
            TextAsset file = Resources.Load<TextAsset>("SDKInfo");
            if (file == null)
            {
                return string.Empty;
            }
            foreach (string line in file.text.Split('\n'))
            {
                int eq = line.IndexOf('=');
                if (eq > 0 && line.Substring(0, eq).Trim() == name)
                {
                    return line.Substring(eq + 1).Trim();
                }
            }
            return string.Empty;
        }
    }
}
