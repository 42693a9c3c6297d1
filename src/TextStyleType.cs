using UnityEngine;


/// <summary>
/// Описывает доступные стили текста.
/// </summary>
public enum TextStyleType {
  /// <summary>
  /// Serialized as ints, so append new styles rather than reorder them.
  /// </summary>
  TitleBig,
  TitleContent,
  Text,
  Button,
  BigContent,
  BigButton
}
