/*
 * Starts the SDK from an API key and raises events on success or failure.
 */
using System;
using UnityEngine;


namespace Tutela
{
  public interface ITutelaSDK
  {
    void InitializeWithApiKey(string apiKey);

    event EventHandler Initialized;
    event EventHandler<FailedToInitializeEventArgs> FailedToInitialize;
  }
}
