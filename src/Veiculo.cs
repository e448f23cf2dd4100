/*
 * Lets the player get into and out of this car with E while near either door. FixedUpdate probes a
 * sphere beside each door for colliders on the player's layer and sets the two proximity flags.
 * Update reads those flags and shows the enter prompt. On E it toggles playerNoCarro: it links the
 * car to Player.player, turns the player's physics off or back on, triggers a door animation and
 * sets the player's animator flag.
 */
using UnityEngine;

public class Veiculo : MonoBehaviour
{
    public bool playerNoCarro;
    public bool playerProximoEsq;
    public bool playerProximoDir;
    public float raioDeteccao;
    public Transform assentoPlayer;
    public Transform cameraLookAt;
    public GameObject GOPortaAnimadaEsq;
    public GameObject GOPortaAnimadaDir;
    public Collider[] hitColliders;
    public AudioSource somLigandocarro;
    public AudioSource somMotorParado;
    void Start()
    {

    }

    void Update()
    {
        // Inside the car the player's capsule collider is disabled, so the door probes may stop
        // finding them; checking playerNoCarro here keeps E working for getting out.
        if(playerProximoEsq || playerProximoDir || playerNoCarro)
        {
            if (!playerNoCarro)
            {
                GameController.gameController.EnviarMensagemRegraImage("Carro teste", "E", "Entrar no veiculo teste", transform);
            }
            if (Input.GetKeyDown(KeyCode.E))
            {
                if (!playerNoCarro)
                {  
                    Player.player.veiculo = this;
                    playerNoCarro = true;
                    // A kinematic body and a disabled capsule stop physics from moving the player
                    // or colliding with them while seated.
                    Player.player.GetComponent<Rigidbody>().isKinematic = true;
                    Player.player.GetComponent<CapsuleCollider>().enabled = false;
                    // When both probes find the player, the left door opens.
                    if (playerProximoEsq)
                    {
                        Player.player.veiculo.GOPortaAnimadaEsq.GetComponent<Animator>().SetTrigger("abrirPorta");
                    }
                    else
                    {
                        Player.player.veiculo.GOPortaAnimadaDir.GetComponent<Animator>().SetTrigger("abrirPorta");
                    }
                    
                }
                else
                {
                    
                    Player.player.transform.SetParent(null);
                    // Getting out always plays the left door's animation, whichever door was used
                    // to get in.
                    Player.player.veiculo.GOPortaAnimadaEsq.GetComponent<Animator>().SetTrigger("abrirPorta");
                    // This has to come after the door trigger, because that line reaches the door
                    // through Player.player.veiculo, which becomes null here.
                    Player.player.veiculo = null;
                    playerNoCarro = false;
                    Player.player.fixarNoAssento = false;
                    Player.player.GetComponent<Rigidbody>().isKinematic = false;
                    Player.player.GetComponent<CapsuleCollider>().enabled = true;
                    Player.player.transform.localScale = new Vector3(1,1,1);
                    somMotorParado.Stop();
                }
                // Runs after either branch, so entrarVeiculo always matches the new playerNoCarro
                // value.
                Player.player.animator.SetBool("entrarVeiculo", playerNoCarro);
            }
        }    
    }

    private void FixedUpdate()
    {
        DeteccaoPlayerPortaEsq();
        DeteccaoPlayerPortaDir();    
    }

    private void DeteccaoPlayerPortaEsq()
    {
        // The mask has only the player's layer bit set, so layer 8 gives 256 and only colliders on
        // that layer are returned.
        int playerLayerMask = (1 << Player.player.gameObject.layer);
        // The probe centre is one world unit to the car's left, since transform.right has length
        // 1. The right probe overwrites hitColliders straight after this one.
        hitColliders = Physics.OverlapSphere(transform.position - transform.right, raioDeteccao, playerLayerMask);

        if (hitColliders.Length>0)
        {
            playerProximoEsq = true;
        }
        else
        {
            playerProximoEsq = false;
        }
    }
    
    private void DeteccaoPlayerPortaDir()
    {
        int playerLayerMask = (1 << Player.player.gameObject.layer);
        // Mirrors the left probe one unit to the car's right; OnDrawGizmosSelected draws both
        // spheres.
        hitColliders = Physics.OverlapSphere(transform.position + transform.right, raioDeteccao, playerLayerMask);

        if (hitColliders.Length > 0)
        {
            playerProximoDir = true;
        }
        else
        {
            playerProximoDir = false;
        }
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(transform.position - transform.right, raioDeteccao);
        Gizmos.DrawWireSphere(transform.position + transform.right, raioDeteccao);
    }
}
