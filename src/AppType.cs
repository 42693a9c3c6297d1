using UnityEngine;


/// <summary>
/// Описывает доступные сборки от разных производителей
/// </summary>
public enum AppType {
  /// <summary>
  /// Unity serializes enums as ints, so reordering members changes the meaning of stored values.
  /// </summary>
  GooglePlay_iOsFree,
  Amazon_iOsFull
}
