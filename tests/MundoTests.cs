/*
 * Checks the open-world interactions of the example scene: farming a tree and a rock, picking up
 * ground items, depositing cement to build a floor, and entering and driving the car. It also
 * covers the fading bush and the menu controls for camera, restart, reload, site and target. Each
 * test starts a fresh host, feeds text commands, then reads the screen text or components found by
 * path. Item counts are totalled across stacks through Quantidade. The last group checks edge
 * rules that those flows rely on.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// O mundo fora das estacoes: farmar, coletar, construir o piso, o carro, o arbusto e os
// utilitarios de menu, pela cena do exemplo.
public class MundoTests
{
    /// <summary>
    /// Sums over every stack with the name, so an item split across slots counts in full, and an
    /// absent item gives 0.
    /// </summary>
    static int Quantidade(string item) => Inventario.inventario.listaItens.Where(i => i.itemName == item).Sum(i => i.quantidade);

    [Fact]
    public void FarmarArvoreComMachadoEnchendoABarraDerrubaEColeta()
    {
        var jogo = Anfitriao.Iniciar();
        var arvore = jogo.Em<ItemFarmavel>("Mundo/Arvore");
        // The path stops in front of the tree, where the prompt offers to farm it.
        string tela = jogo.Rodar("walk 1 0 150", "walk 0 1 120");
        Assert.Contains("Canvas/MensagemImagem/Acao: Click farmar Madeira bruta", tela);

        // longe da arvore o clique nao farma
        jogo.Rodar("walk 0 -1 120", "click 0", "frames 20", "walk 0 1 120");
        // Clicking out of range leaves the farm progress at 0.
        Assert.Equal(0, arvore.condicaoFarme);

        jogo.Rodar("click 0", "frames 20"); // o golpe acerta aos 0,3 s
        // The first click in range puts the axe model in the right hand, and one hit fills the bar
        // to 0.25, so four hits fell the tree.
        Assert.Equal("MachadoModelo(Clone)", jogo.Achar("Player/Modelo/MaoDireita/1").name);
        Assert.Equal(0.25f, jogo.Em<Image>("Canvas/BarraProgresso/Preenchimento").fillAmount);

        // Three more clicks 40 frames apart bring the total to four hits, which fells the tree and
        // collects 3 Madeira bruta.
        tela = jogo.Rodar("frames 20", "click 0", "frames 40", "click 0", "frames 40", "click 0", "frames 40");
        Assert.Contains("Coletou 3 Madeira bruta", tela);
        Assert.True(arvore.GetComponent<CapsuleCollider>().isTrigger); // caindo
        Assert.True(arvore.transform.eulerAngles.y > 0);
        Assert.Equal(3, Quantidade("Madeira bruta"));

        jogo.Rodar("frames 180");
        // 180 more frames, 3 s, and the fallen tree is destroyed.
        Assert.False(arvore);
    }

    [Fact]
    public void ColetarCimentoDoChaoComE()
    {
        var jogo = Anfitriao.Iniciar();
        string tela = jogo.Rodar("walk 1 0 60", "walk 0 1 45");
        Assert.Contains("Canvas/MensagemImagem/Acao: Coletar Cimento", tela);

        // E collects the whole ground pile of 3 and removes it, so looking it up by path
        // afterwards throws ArgumentException.
        tela = jogo.Rodar("key E");
        Assert.Contains("Canvas/MensagemEvento(Clone): Coletou 3 Cimento", tela);
        Assert.Equal(3, Quantidade("Cimento"));
        Assert.Throws<ArgumentException>(() => jogo.Achar("Mundo/Cimento"));
    }

    [Fact]
    public void ConstruirPisoComTresCimentosUmDeCadaVez()
    {
        var jogo = Anfitriao.Iniciar();
        var area = jogo.Achar("Mundo/AreaConstrucao").transform;
        // With no cement, E at the area only shows the warning and deposits nothing.
        string tela = jogo.Rodar("walk 1 0 90", "walk 0 1 225", "key E");
        Assert.Contains("Canvas/MensagemRegra: Area disponivel: deposite 3 cimentos para construir", tela);
        Assert.Contains("Voce não possui cimento para construir", tela);

        // busca o cimento do chao e volta
        jogo.Rodar("walk -1 0 30", "walk 0 -1 165", "key E", "walk 0 1 165", "walk 1 0 30");
        Assert.Contains("deposite 2 cimentos", jogo.Rodar("key E", "frames 2")); // a mensagem vem um quadro depois
        Assert.Contains("deposite 1 cimentos", jogo.Rodar("key E", "frames 2"));
        Assert.Contains("Canvas/MensagemRegra: pressione E para construir", jogo.Rodar("key E", "frames 2"));
        // Each deposit takes one cement and adds a child under the area, so after three deposits
        // the area has 3 children and the inventory none.
        Assert.Equal(3, area.childCount);
        Assert.Equal(0, Quantidade("Cimento"));

        // A final E replaces those children with a single Piso and removes the area's BoxCollider.
        jogo.Rodar("key E", "frames 1");
        Assert.Equal(new[] { "Piso(Clone)" }, Enumerable.Range(0, area.childCount).Select(i => area.GetChild(i).name));
        Assert.Null(area.GetComponent<BoxCollider>());
    }

    [Fact]
    public void CarroEntraDirigeDerrubaOConeESaiComE()
    {
        var jogo = Anfitriao.Iniciar();
        var carro = jogo.Em<Veiculo>("Mundo/Carro");
        var corpo = carro.GetComponent<Rigidbody>();
        var cone = jogo.Em<Rigidbody>("Mundo/Cone");
        var player = Player.player.transform;
        // This path ends beside the car, where the enter prompt appears.
        string tela = jogo.Rodar("walk 1 0 24", "walk 0 1 390");
        Assert.Contains("Canvas/MensagemImagem/Acao: Entrar no veiculo teste", tela);

        jogo.Rodar("key E");
        Assert.True(carro.GOPortaAnimadaEsq.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime < 1); // a porta abre
        jogo.Rodar("frames 60");
        // After 60 frames the player is parented to the seat, scaled to 0.7, and the idle engine
        // sound plays.
        Assert.Same(carro.assentoPlayer, player.parent);
        Assert.Equal(0.7f, player.localScale.x, 3);
        Assert.True(carro.somMotorParado.isPlaying);
        jogo.Rodar("frames 30");
        Assert.Equal(Vector3.zero, corpo.velocity); // sem acelerar, o atrito nao leva o carro para tras

        // para a frente ate o limite de velocidade, passando pelo cone
        jogo.Rodar("walk 0 1 120");
        // 120 frames of forward input reach the top speed of 8, and the car passes the cone, which
        // is no longer kinematic once hit.
        Assert.Equal(8, corpo.velocity.magnitude, 2);
        Assert.True(carro.transform.position.z > -16);
        Assert.False(cone.isKinematic);
        jogo.Rodar("hold S 60");
        // Holding S reverses the car, giving a negative z velocity.
        Assert.True(corpo.velocity.z < 0); // de re

        jogo.Rodar("frames 480"); // 10 s depois da batida
        // The knocked cone is destroyed after these 480 frames, 8 s.
        Assert.False(cone);

        jogo.Rodar("key E");
        // E while driving unparents the player, restores scale 1 and the collider, stops the idle
        // sound and leaves the player on the ground.
        Assert.Null(player.parent);
        Assert.Equal(Vector3.one, player.localScale);
        Assert.True(player.GetComponent<CapsuleCollider>().enabled);
        Assert.False(carro.somMotorParado.isPlaying);
        Assert.Equal(0, player.position.y, 3); // no chao
    }

    [Fact]
    public void ArbustoEsmaeceComOPlayerPertoEVoltaQuandoEleSai()
    {
        var jogo = Anfitriao.Iniciar();
        // The shared material is read, so the alpha checked is the one every renderer using that
        // material shows.
        var material = jogo.Em<MeshRenderer>("Mundo/Arbusto").sharedMaterial;
        jogo.Rodar("walk -1 0 30", "walk 0 1 15", "frames 60");
        // Near the bush, alpha drops to 0.3 within 60 frames. Walking away and waiting 60 frames
        // brings it back to 1.
        Assert.Equal(0.3f, material.color.a, 3);

        jogo.Rodar("walk 0 -1 60", "frames 60");
        Assert.Equal(1f, material.color.a, 3);
    }

    [Fact]
    public void MenuTrocaDeCameraReiniciaCarregaAbreOSiteEMoveOAlvo()
    {
        var jogo = Anfitriao.Iniciar();
        // The pause menu exists from the start, since its title is on the first screen.
        Assert.Contains("MenuUI(Clone)/PauseMenu/Titulo: Menu", jogo.Tela());

        // Proxima moves from CameraOficina to CameraPatio, deactivating the first object and
        // activating the second.
        string tela = jogo.Rodar("button Canvas/TrocaCamera/Proxima");
        Assert.Contains("Canvas/TrocaCamera/NomeCamera: CameraPatio", tela);
        Assert.False(jogo.Achar("CameraOficina").activeSelf);
        Assert.True(jogo.Achar("CameraPatio").activeSelf);

        jogo.Rodar("mouse 960 300", "click 0");
        var alvo = jogo.Achar("Alvo").transform.position;
        // z is rounded to two places so that the float hit point compares with -8.48.
        Assert.Equal(new Vector3(0, 1.5f, -8.48f), new Vector3(alvo.x, alvo.y, (float)Math.Round(alvo.z, 2)));

        var saida = new StringWriter();
        var console = Console.Out;
        // The site button writes to standard output, so that output is captured here, and the old
        // writer is restored even if the command throws.
        Console.SetOut(saida);
        try { jogo.Rodar("button MenuUI(Clone)/PauseMenu/Site"); }
        finally { Console.SetOut(console); }
        Assert.Equal("OpenURL " + Oficina.EnderecoSite, saida.ToString().Trim());

        // compra cimento e reinicia: carteira, inventario e mundo como no inicio
        jogo.Rodar("walk -1 0 180", "walk 0 -1 150", "key E", "button Canvas/Loja/Content/2/Comprar", "key Escape");
        Assert.Contains("Canvas/Carteira: Grana: 190", jogo.Tela());
        // Reiniciar brings back money 200, the first camera, the player at the origin with empty
        // hands, and an inventory without the bought cement.
        tela = jogo.Rodar("pointer click Canvas/Reiniciar", "frames 1");
        Assert.Contains("Canvas/Carteira: Grana: 200", tela);
        Assert.Contains("Canvas/TrocaCamera/NomeCamera: CameraOficina", tela);
        Assert.EndsWith("Player em (0.00, 0.00, 0.00) virado para 0 graus, na mao: nada", tela);
        Assert.Equal(0, Quantidade("Cimento"));

        var pausa = jogo.Achar("MenuUI(Clone)/PauseMenu");
        tela = jogo.Rodar("button MenuUI(Clone)/PauseMenu/Recarregar", "frames 1");
        // Recarregar switches the current pause menu off, and a new instance takes its place after
        // the reload.
        Assert.False(pausa.activeSelf); // desligou o menu antes de carregar
        Assert.NotSame(pausa, jogo.Achar("MenuUI(Clone)/PauseMenu"));
        Assert.Contains("MenuUI(Clone)/PauseMenu/Titulo: Menu", tela);
    }

    //--------------------------------------------------------------------------------- regras em que os trabalhos se apoiam

    [Fact]
    public void RochaQuebraComAPicaretaEmEntulhoQueSome()
    {
        var jogo = Anfitriao.Iniciar();
        var rocha = jogo.Em<ItemFarmavel>("Mundo/RochaMetal");
        // Walking to the rock and clicking puts the pickaxe in the right hand.
        jogo.Rodar("walk 1 0 240", "walk 0 1 120", "click 0", "frames 1");
        Assert.Equal("PicaretaModelo(Clone)", jogo.Achar("Player/Modelo/MaoDireita/1").name);

        // Four hits 40 frames apart break the rock into 2 Metal bruto, hide its mesh and collider,
        // and spawn rubble at (-16, 0, -10).
        string tela = jogo.Rodar("frames 39", "click 0", "frames 40", "click 0", "frames 40", "click 0", "frames 30");
        Assert.Contains("Coletou 2 Metal bruto", tela);
        var entulho = jogo.Achar("EntulhoRochaMetal(Clone)");
        Assert.Equal(new Vector3(-16, 0, -10), entulho.transform.position);
        Assert.False(rocha.GetComponent<MeshRenderer>().enabled);
        Assert.False(rocha.GetComponent<BoxCollider>().enabled);

        jogo.Rodar("frames 120"); // 2 s: a rocha sai
        Assert.False(rocha);
        Assert.True(entulho);
        jogo.Rodar("frames 60"); // 3 s: o entulho sai
        // The rubble outlasts the rock by 60 frames, and both are destroyed while the collected
        // metal stays.
        Assert.False(entulho);
        Assert.Equal(2, Quantidade("Metal bruto"));
    }

    [Fact]
    public void CarroSemOPlayerNaoAndaComOsEixos()
    {
        var jogo = Anfitriao.Iniciar();
        var carro = jogo.Achar("Mundo/Carro").transform;
        jogo.Rodar("walk 0 1 60", "walk 1 0 30");
        // Walking input while the player is outside leaves the car at (0, 0, -26) with zero
        // velocity.
        Assert.Equal(new Vector3(0, 0, -26), carro.position);
        Assert.Equal(Vector3.zero, carro.GetComponent<Rigidbody>().velocity);
    }

    [Fact]
    public void CliqueQueNaoAcertaNadaDeixaOAlvoOndeEsta()
    {
        var jogo = Anfitriao.Iniciar();
        jogo.Rodar("mouse 960 1080", "click 0"); // o ceu
        // A ray that hits nothing leaves the target at its start, (0, 1.5, 0).
        Assert.Equal(new Vector3(0, 1.5f, 0), jogo.Achar("Alvo").transform.position);
    }
}
