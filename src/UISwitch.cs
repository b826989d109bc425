/*
 * Two-state toggle that shows one of two objects and raises switched with the new state, both when
 * loaded and on every click.
 */
using UnityEngine;
using System;
using Sunny;

public class UISwitch : MonoBehaviour
{

    public GameObject on;
    public GameObject off;

    public event Action<bool> switched;

    public bool state { get; private set; }

    public void LoadStart(bool state)
    {
        this.state = state;
        UpdateState();
        // Raising the event here lets subscribers apply the saved state at load, so they must
        // subscribe before LoadStart is called.
        if (switched != null)
            switched(state);
    }

    private void UpdateState()
    {
        on.SetActive(state);
        off.SetActive(!state);
    }

    /// <summary>
    /// 点击
    /// </summary>
    public void OnClick()
    {
        state = !state;
        // Plays a click sound through AudioManager by its id.
        AudioManager.Instance.PlayAudio(204);
        UpdateState();
        if (switched != null)
            switched(state);
    }
}
