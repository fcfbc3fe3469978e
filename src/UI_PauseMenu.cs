/*
 * The pause menu: resume unpauses through the gameplay UI manager. Restart and leave first ask in
 * the confirm dialog and call the manager's restart or main-menu load only on yes. The music and
 * sound buttons flip the AudioManager flags and relabel them.
 */
using UnityEngine;

public class UI_PauseMenu : MonoBehaviour
{
    public PRINORIA_GameplayUIManager manager;

    public UI_AreYouSure confirm;

    public UILabel musicLabel;

    public UILabel soundLabel;

    public void Initialize()
    {
        // Hides any dialog still open from an earlier pause.
        confirm.gameObject.SetActive(false);
        ShowSettings();
    }

    private void ShowSettings()
    {
        musicLabel.text = AudioManager.MusicOn ? "music on" : "music off";
        soundLabel.text = AudioManager.AudioOn ? "sound on" : "sound off";
    }

    public void OnResumeClicked()
    {
        manager.Unpause();
    }

    public void OnRestartClicked()
    {
        confirm.Ask("restart this level?", manager.HandleRestart);
    }

    public void OnMenuClicked()
    {
        confirm.Ask("leave this level?", manager.LoadMainMenu);
    }

    public void OnMusicClicked()
    {
        AudioManager.MusicOn = !AudioManager.MusicOn;
        ShowSettings();
    }

    public void OnSoundClicked()
    {
        AudioManager.AudioOn = !AudioManager.AudioOn;
        ShowSettings();
    }
}
