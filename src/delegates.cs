/*
 * Nine parameterless void delegate types for UI button clicks and level-flow notifications, so
 * subscribers receive no event data.
 */
using UnityEngine;

public delegate void OnConfirmClicked();
public delegate void OnCancelClicked();
public delegate void OnAboutButtonClicked();
public delegate void OnStoreButtonClicked();
public delegate void OnSummaryCompleteHandler();
public delegate void OnLevelCompleteFinishedHandler();
public delegate void OnRestartHandler();

/// <summary>
/// Callbacks for the level preview screen, one for each of its two buttons.
/// </summary>
public delegate void OnLevelPreviewBackButtonClicked();
public delegate void OnLevelPreviewPlayButtonClicked();
