// Stand-in for the Google Analytics plugin for Unity (GoogleAnalyticsV4, EventHitBuilder): nothing is
// sent; each hit is kept in Hits and printed.
using System;
using System.Collections.Generic;

public class GoogleAnalyticsV4 {
  /// <summary>
  /// Here instance exists from the start, while in the plugin GoogleAnalyticsV4 is a MonoBehaviour
  /// whose instance is set when it wakes.
  /// </summary>
  public static GoogleAnalyticsV4 instance = new GoogleAnalyticsV4();

  public readonly List<string> Hits = new List<string>();

  private void Keep(string hit) {
    Hits.Add(hit);
    Console.WriteLine("[GoogleAnalytics] " + hit);
  }

  public void LogScreen(string title) {
    Keep("screen " + title);
  }

  public void LogEvent(EventHitBuilder builder) {
    Keep("event " + builder.category + " " + builder.action + (builder.label == null ? string.Empty : " " + builder.label + "=" + builder.value));
  }
}

public class EventHitBuilder {
  internal string category;
  internal string action;
  internal string label;
  internal long value;

  public EventHitBuilder SetEventCategory(string eventCategory) {
    category = eventCategory;
    return this;
  }

  public EventHitBuilder SetEventAction(string eventAction) {
    action = eventAction;
    return this;
  }

  public EventHitBuilder SetEventLabel(string eventLabel) {
    label = eventLabel;
    return this;
  }

  public EventHitBuilder SetEventValue(long eventValue) {
    value = eventValue;
    return this;
  }
}
