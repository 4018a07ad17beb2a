/*
 * Loads the scene named Level_1 by name, whichever scene is active now.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ResetScene : MonoBehaviour
{
    
   



    public void SceneReset()
    {
        SceneManager.LoadScene("Level_1");
    }
}
