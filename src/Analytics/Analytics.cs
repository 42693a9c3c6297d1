/*
 * Enumerations for analytics log verbosity, user gender and the outcome codes of recording an
 * event.
 */
using UnityEngine;


namespace Analytics
{
  public enum LogLevel
  {
    None,
    CriticalOnly,
    Debug,
    All
  }

  public enum UserGender
  {
    None,
    Male,
    Female
  }

  public enum EventRecordStatus
  {
    Failed,
    Recorded,
    UniqueCountExceeded,
    ParamsCountExceeded,
    LogCountExceeded,
    LoggingDelayed
  }
}
