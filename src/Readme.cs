/*
 * Asset data holding an icon, a title, a flag, and sections of heading, text, link text and URL.
 */
using UnityEngine;

public class Readme : ScriptableObject
{
  public Texture2D icon;
  public string title;
  public Section[] sections;
  public bool loadedLayout;

  [System.Serializable]
  public class Section
    {
        public string heading, text, linkText, url;
    }
}
