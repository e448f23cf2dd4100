using System.Collections.Generic;
using UnityEngine;

public class MovimentoRoda : MonoBehaviour
{
    public Veiculo veiculo;
    public int forcaTorque;
    public float brakeTorque; //Frear
    public int velocidadeMaxima;
    public int friccao;
    public float maxSteeringAngle; //maxima rotacao da direcao, das rodas dianteiras
    public Transform parentTransformRodas;
    public List<WheelCollider> wheelColliders;
    public List<Transform> listaRodas;
    void Start()
    {
        for (int i = 0; i < parentTransformRodas.childCount; i++)
        {
            listaRodas.Add(parentTransformRodas.GetChild(i).transform);
        }
        veiculo = GetComponent<Veiculo>();
    }
    void Update()
    {
        ControleCarro();
        Posicionando3DRodas();
    }
    private void FixedUpdate()
    {

    }
    void ControleCarro()
    {
        if (veiculo.playerNoCarro)
        {
            Rigidbody rb = GetComponent<Rigidbody>();

            for (int i = 0; i < wheelColliders.Count; i++)
            {
                //move pra frente e pra trás
                wheelColliders[i].motorTorque = Input.GetAxis("Vertical") * forcaTorque;

                if (wheelColliders[i].motorTorque == 0)
                {
                    wheelColliders[i].brakeTorque = friccao; // sem acelerar, o atrito freia as rodas
                }


                //tecla S aplica torque reverso nas rodas traseiras
                if (Input.GetKey(KeyCode.S))
                {
                    if (i > 1)
                    {
                        wheelColliders[i].motorTorque = -forcaTorque;
                    }


                }
                else if (wheelColliders[i].motorTorque != 0) //retira o freio ao acelerar
                {
                    wheelColliders[i].brakeTorque = 0;
                }

                // Direção (apenas para rodas da frente)
                if (i < 2)
                {
                    wheelColliders[i].steerAngle = maxSteeringAngle * Input.GetAxis("Horizontal");
                }

                //limita a velocidade
                rb.velocity = Vector3.ClampMagnitude(rb.velocity, velocidadeMaxima);

                // Atualiza o som do motor com base na velocidade
                veiculo.somMotorParado.pitch = 1 + rb.velocity.magnitude / velocidadeMaxima;
            }
        }
        else
        {
            for (int i = 0; i < wheelColliders.Count; i++)
            {
                wheelColliders[i].brakeTorque = 1;
            }
        }
    }

    void Posicionando3DRodas()
    {
        for (int i = 0; i < wheelColliders.Count; i++)
        {
            wheelColliders[i].GetWorldPose(out Vector3 position, out Quaternion rotation);
            listaRodas[i].position = position;
            listaRodas[i].rotation = rotation;
        }
    }
}
