using UnityEngine;
using static GameController;

public class EventosAnimacao : MonoBehaviour
{
    public void AddHitFarm(float dano) // funcao que é inserida no frame da animacao quebrar para aumentando o dano feita no Item farmavel
    {
        if (Player.player.itemFarmavel != null)
        {
            Player.player.itemFarmavel.condicaoFarme += dano;
            // atualiza a barra de reparo
            Inventario.inventario.BarraProgressoReparo(Player.player.itemFarmavel.transform, Player.player.itemFarmavel.condicaoFarme);            
        }       
    }

    public void RemoverArmaMaoPlayer()
    {
        if(Player.player.transfMaoDireita.childCount > 1)
           Destroy(Player.player.transfMaoDireita.GetChild(1).gameObject);
    }

    public void EntrarVeiculo()
    {
        Player.player.fixarNoAssento = true;
        Player.player.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
    }

    public void SomMotor()
    {        
        if(!Player.player.veiculo.somLigandocarro.isPlaying)
          Player.player.veiculo.somLigandocarro.Play();

        if (!Player.player.veiculo.somMotorParado.isPlaying)
            Player.player.veiculo.somMotorParado.Play();

    }
}
