/*
 * When an object tagged Ball hits this one, it raises the assigned Cage to y = 2 over two seconds
 * with DOTween and turns this object's material green. After two seconds it lowers the cage to y =
 * 0.4 over five seconds, and turns red once that ends.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class PushController : MonoBehaviour
{
    GameObject Level_45;
    public GameObject Cage;
  
    
    void Awake()
    {
       
        Level_45 = GameObject.Find("45");
    }

    private void OnCollisionEnter(Collision collision)
    {

        if (collision.collider.CompareTag("Ball"))
        {
            Debug.Log("hit on it");
            Cage.transform.DOMoveY(2f, 2f);
            
            MeshRenderer rend = GetComponent<MeshRenderer>();
            rend.material.color = Color.green;

            StartCoroutine(RevertBack());
        }
    }

    IEnumerator RevertBack()
    {
       yield return new WaitForSeconds(2f);
       Cage.transform.DOMoveY(.4f, 5f);

        yield return new WaitForSeconds(5f);
        MeshRenderer rend = GetComponent<MeshRenderer>();
        rend.material.color = Color.red;

    }

}
