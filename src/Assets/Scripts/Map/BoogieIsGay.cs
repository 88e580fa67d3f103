/*
 * Switches to the Menu scene one frame after this component starts, using a coroutine to wait that
 * frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


public class DankIsGay : MonoBehaviour
{
    private bool initialized = false;

    void Start()
    {
        StartCoroutine(DelayedLoad());
    }

    IEnumerator DelayedLoad()
    {
        yield return null;
        SceneManager.LoadScene("Menu");
    }
}
