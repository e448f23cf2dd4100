/*
 * Makes a prop fall when a collider tagged Carro or another fragile prop enters its trigger, then
 * removes it ten seconds later.
 */
using UnityEngine;

public class ColisaoFragil : MonoBehaviour
{
    void Start()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Carro") || other.GetComponent<ColisaoFragil>())
        {
            GetComponent<Rigidbody>().isKinematic = false;
            Destroy(transform.gameObject, 10);
        }
    }
    private void OnDrawGizmosSelected()
    {
        
    }
}
