/*
 * Defines web view transition edges and orientations, and a message struct that parses a URL-like
 * string into scheme, path and query arguments.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The possible transition effects on show and hide for web view.
/// </summary>
public enum UniWebViewTransitionEdge {
  None,
  Top,
  Left,
  Bottom,
  Right
}

/// <summary>
/// The desired orientation for UniWebView show and hide transition animation.
/// </summary>
public enum UniWebViewOrientation {
  Portrait,
  LandScape
}

public struct UniWebViewMessage {
  public string rawMessage { get; private set; }
  public string scheme { get; private set; }
  public string path { get; private set; }
  public Dictionary<string, string> args { get; private set; }

  public UniWebViewMessage(string rawMessage) : this() {
    this.rawMessage = rawMessage;
    // There are two or more parts only when "://" occurs; otherwise the error branch leaves
    // scheme, path and args null.
    var URLParts = rawMessage.Split(new string[] { "://" }, StringSplitOptions.None);
    if (URLParts.Length >= 2) {
      scheme = URLParts[0];
      var rem = string.Empty;
      for (var i = 1; i < URLParts.Length; i++) {
        rem += URLParts[i];
      }
      var pathComponents = rem.Split(new char[] { '?' });
      path = pathComponents[0].TrimEnd(new char[] { '/' });

      args = new Dictionary<string, string>();

      if (pathComponents.Length > 1) {
        foreach (var pair in pathComponents[1].Split(new char[] { '&' })) {
          var kv = pair.Split(new char[] { '=' });
          // Pairs without '=' are skipped, a repeated key keeps its last value, and text after a
          // second '=' is dropped.
          if (kv.Length > 1) {
            args[kv[0]] = WWW.UnEscapeURL(kv[1]);
          }
        }
      }
    } else {
      UnityEngine.Debug.LogError("Bad url scheme. Can not be parsed to UniWebViewMessage: " + rawMessage);
    }
  }
}
