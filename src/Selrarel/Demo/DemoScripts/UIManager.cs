/*
 * Activates the UI panel matching a UIType, hides the others, and toggles a light object.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public enum UIType
{
    Intro,
    Feedback,
    Start,
    Game
}

namespace Selrarel.Demo.DemoScripts
{
#pragma warning disable pid0002
    public class UIManager : MonoBehaviour
    {
        public List<GameObject> UIElements;
        public GameObject Light;

        public void ChangeUI(UIType type)
        {
            // Indexes 0 to 3 follow UIType's declared order, so UIElements needs at least four
            // entries; Game shows element 3.
            for (int i = 0; i <= 3; i++)
            {
                UIElements[i].SetActive(i == (int)type);
            }
        }

        public void ToggleLight(bool isOn)
        {
            Light.SetActive(isOn);
        }
    }
}
#pragma warning restore pid0002
