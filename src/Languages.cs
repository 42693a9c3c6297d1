using UnityEngine;


/// <summary>
/// Описывает доступные языки.
/// </summary>
public enum Languages {
  /// <summary>
  /// Stored as index values, so add new languages at the end. Inserting one shifts every stored
  /// language.
  /// </summary>
  EN,
  RU,
  UR, // Pakistan
  AR, // Egypt
  ZH, // China
  DE, // Germany
  DA, // Denmark
  ES, // Spain
	FI, // Finland
  FR, // France
  ID, // Indonesia
  HE, // Israel
  HI, // India
  IT, // Italian
  JA, // Japan
  KO, // Korea
  MS, // Malaysia
  NL, // Netherlands
  FL, // Philippines
  PL, // Poland
  PT, // Portugal
  RO, // Romania
  SV, // Sweden
  TH, // Thailand
  TR, // Turkey
  UK, // Ukraine
  VI,	// Vietnam
}
