/*
 * Spins a collectible heart, registers it with UIManager on start and, on contact with the player,
 * reports the pickup, plays a sound and an effect and hides the model.
 */
using UnityEngine;

//Êîíñòàíòíîå âðàùåíèå ýëåìåíòîâ ñåðäå÷êîâ
public class HeartScript : MonoBehaviour
{
    public float RoationSpeed;

    private Transform thisT;

    // Ïðè ñîáðàííîì ýëåìåíòå ïðîèãðûâàåòñÿ ýôôåêò è âûçûâàåòñÿ ôóíêöèÿ â UI Ìåíåäæåðå
    void Start()
    {
        thisT = transform;

        // The null-conditional lets hearts exist in scenes without a UIManager.
        UIManager.Instance?.AddNewHeart();
    }

    void Update()
    {
        if (RoationSpeed != 0)
        {
            thisT.Rotate(Vector3.up * Time.deltaTime * RoationSpeed);
        }
    }

    void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "Player")
        {
            UIManager.Instance.CollectHeart();
            SoundManager.Play("heart", 0f);

            // Disabling the collider keeps one heart from being counted twice.
            GetComponent<SphereCollider>().enabled = false;

            thisT.GetChild(0).GetComponent<ParticleSystem>().Play();
            thisT.GetChild(1).gameObject.SetActive(false);
        }
    }
}
