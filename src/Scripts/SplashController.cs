/*
 * Shows the splash for two seconds, then loads the scene named GamePlay, which must be in the
 * build's scene list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashController : MonoBehaviour
{

    
    
    // Start is called before the first frame update
    void Start()
    {
        
        StartCoroutine(NextScene());
    }

    IEnumerator NextScene()
    {
        
       yield return new WaitForSeconds(2f);
        
        SceneManager.LoadScene("GamePlay");
    }
}
