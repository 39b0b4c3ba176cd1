/*
 * Copies text to the system clipboard by putting it in a temporary IMGUI TextEditor, selecting all
 * of it and calling Copy; the public entry point first refuses null or empty text with a warning.
 */
using UnityEngine;

public static class ClipboardHelper
{
  public static void CopyToClipboardUniversal(string text)
  {
    // The editor exists only for this call and is not shown.
    TextEditor textEditor = new TextEditor { text = text };
    textEditor.SelectAll();
    textEditor.Copy();
    Debug.Log("Текст скопирован (универсальный метод)");
  }

  public static void CopyToClipboard(string text)
  {
    if (string.IsNullOrEmpty(text))
    {
      Debug.LogWarning("Текст для копирования пуст.");
      return;
    }

    CopyToClipboardUniversal(text);
  }

  private static void CopyToClipboardDesktop(string text)
  {
    try
    {
      GUIUtility.systemCopyBuffer = text;
      Debug.Log("Текст скопирован в буфер обмена (PC).");
    }
    catch (System.Exception ex)
    {
      Debug.LogError("Ошибка при копировании в буфер обмена (PC): " + ex.Message);
    }
  }
}
