/*
 * Drives the example scene through text commands and checks player movement, customer arrival and
 * service, the inventory and its right-click menu, the shop, the hotbar and Escape handling. Each
 * test starts a fresh host with Anfitriao.Iniciar and feeds commands through Rodar. It then
 * inspects either the returned screen text or live components found by path with Achar and Em.
 * Frame counts follow 60 frames per second, as the comment pairing 600 + 900 frames with 25 s
 * shows. The tests also read static fields such as Player.player and Inventario.inventario.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Os trabalhos do player, dos clientes, do inventario e da loja, pela cena do exemplo.
public class JogoTests
{
    /// <summary>
    /// Sixty frames of horizontal input -1 take the player from the origin to x = 4, facing 90
    /// degrees. Thirty running frames of vertical input 1 then move it 4 units toward -z, so
    /// running covers twice the distance per frame. The camera ends at the player plus (0, 10,
    /// -20).
    /// </summary>
    [Fact]
    public void AndarViraOPlayerEShiftCorreComACameraAtras()
    {
        var jogo = Anfitriao.Iniciar();

        string tela = jogo.Rodar("walk -1 0 60");
        Assert.Contains("Player em (4.00, 0.00, 0.00) virado para 90 graus", tela);

        jogo.Rodar("walk 0 1 30 run");
        Assert.Equal(new Vector3(4, 0, -4), Player.player.transform.position);
        Assert.Equal(180, Player.player.transform.eulerAngles.y, 0);
        Assert.Equal(new Vector3(4, 10, -24), Camera.main.transform.position);
    }

    [Fact]
    public void ClienteChegaComItemQuebradoEsperaEVaiEmboraBravo()
    {
        var jogo = Anfitriao.Iniciar();
        // Em returns the component on the object found at the path, so this is the customer
        // spawned at start, whose item arrives broken.
        var cliente = jogo.Em<NPCController>("Cliente(Clone)");
        Assert.True(cliente.item.isBroken);
        Assert.Equal(new Vector3(-14, 0, 6), cliente.transform.position);

        jogo.Rodar("frames 600");
        // 600 frames, 10 s at 60 frames per second, carry the customer from x = -14 to x = -6
        // along its route.
        Assert.Equal(-6, cliente.transform.position.x, 1);

        jogo.Rodar("frames 900"); // 25 s: o proximo cliente
        Assert.Equal(2, UnityEngine.SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects().Count(o => o.name == "Cliente(Clone)"));

        // By now 600 + 900 + 780 = 2280 frames, 38 s, have run since the start.
        string tela = jogo.Rodar("frames 780"); // passou a paciencia de 30 s
        Assert.Contains("Canvas/CaraBravo/Rosto: >:(", tela);
        Assert.True(cliente.missaoCumprida);
        jogo.Rodar("frames 300");
        // Unity's bool conversion gives false for a destroyed object, which is how destruction is
        // checked here and in the other tests.
        Assert.False(cliente); // voltou ao inicio da rota e saiu
    }

    [Fact]
    public void AtenderClientePegaOItemEDevolve()
    {
        var jogo = Anfitriao.Iniciar();
        var cliente = jogo.Em<NPCController>("Cliente(Clone)");
        // Waiting 420 frames lets the customer arrive before the player walks up to it, and the
        // prompt shows once the player is in place.
        string tela = jogo.Rodar("frames 420", "walk 1 0 60", "walk 0 -1 50");
        Assert.Contains("Canvas/MensagemRegra: Atender cliente aperte E", tela);

        tela = jogo.Rodar("key E");
        // E moves the customer's item into the player's hand and leaves the customer's item null
        // while it is being served.
        Assert.EndsWith("na mao: Bicicleta", tela);
        Assert.Null(cliente.item);
        Assert.True(cliente.emAtendimento);

        // The second E comes 5 frames after the first and the screen is read one frame later.
        // Handing the item back restores the same item and does not complete the mission.
        tela = jogo.Rodar("frames 5", "key E", "frames 1");
        Assert.EndsWith("na mao: nada", tela);
        Assert.Equal("Bicicleta", cliente.item.itemName);
        Assert.False(cliente.emAtendimento);
        Assert.False(cliente.missaoCumprida);
    }

    [Fact]
    public void InventarioAbreSelecionaMostraOMenuEDescarta()
    {
        var jogo = Anfitriao.Iniciar();
        string tela = jogo.Rodar("key I");
        // The starting inventory shows two stacks, quantities 3 and 2, which the later checks read
        // as Madeira and Galho.
        Assert.Contains("Canvas/Inventario/Content/SlotInventario(Clone)/Qtd: 3", tela);
        Assert.Contains("Canvas/Inventario/Content/SlotInventario(Clone)/Qtd: 2", tela);

        // Hovering a slot selects it just as pressing its button does.
        jogo.Rodar("hover Canvas/Inventario/Content/1");
        Assert.Equal(1, Inventario.inventario.slotSelecionado);
        jogo.Rodar("button Canvas/Inventario/Content/0");
        Assert.Equal(0, Inventario.inventario.slotSelecionado);

        // com o inventario aberto o player nao anda
        jogo.Rodar("walk -1 0 10");
        // With the inventory open, walking input leaves the player at the origin.
        Assert.Equal(Vector3.zero, Player.player.transform.position);

        jogo.Rodar("click 1");
        var menu = jogo.Achar("Canvas/MenuBotaoDireito");
        Assert.True(menu.activeSelf);
        // Right click opens the context menu at the quantity label of the selected slot 0.
        Assert.Equal(jogo.Achar("Canvas/Inventario/Content/0/Qtd").transform.position, menu.transform.position);
        Assert.False(jogo.Em<Button>("Canvas/MenuBotaoDireito/Posicionar").interactable); // madeira nao e estrutura

        tela = jogo.Rodar("button Canvas/MenuBotaoDireito/Descartar", "frames 1");
        Assert.False(menu.activeSelf);
        // Discarding removes the whole selected stack of 3, not one unit, leaving only Galho, and
        // also closes the menu.
        Assert.Equal(new[] { "Galho" }, Inventario.inventario.listaItens.Select(i => i.itemName));
        Assert.DoesNotContain("Qtd: 3", tela);

        tela = jogo.Rodar("key I");
        Assert.False(Inventario.inventario.UIInventario.activeSelf);
        Assert.DoesNotContain("Canvas/Inventario", tela);
    }

    [Fact]
    public void LojaDoLojistaCompraComAsRegrasDaQuantidade()
    {
        var jogo = Anfitriao.Iniciar();
        // The shopkeeper's prompt and speech label appear once the player stands in front of it.
        string tela = jogo.Rodar("walk -1 0 180", "walk 0 -1 150");
        Assert.Contains("Canvas/MensagemRegra: Aperte E para ver os itens da loja", tela);
        Assert.Contains("Canvas/FalaNPC: ", tela);

        tela = jogo.Rodar("key E", "frames 1");
        Assert.Contains("Canvas/Loja/Content/ItemLoja(Clone)/Info/Nome: Madeira", tela);
        Assert.Contains("Canvas/Loja/Content/ItemLoja(Clone)/Info/Preco: R$ 5,00", tela);

        // + e - ficam entre 1 e o limite; o texto digitado segue valorDigitado
        var madeira = jogo.Em<BtnItemLoja>("Canvas/Loja/Content/0");
        // Minus from the starting quantity of 1 stays at 1, two Plus presses reach 3 with the text
        // field following, and Plus does not raise a typed 99.
        jogo.Rodar("button Canvas/Loja/Content/0/Menos");
        Assert.Equal(1, madeira.quantidade);
        jogo.Rodar("button Canvas/Loja/Content/0/Mais", "button Canvas/Loja/Content/0/Mais");
        Assert.Equal("3", jogo.Em<TMP_InputField>("Canvas/Loja/Content/0/Quantidade").text);
        jogo.Rodar("type Canvas/Loja/Content/0/Quantidade 99", "button Canvas/Loja/Content/0/Mais");
        Assert.Equal(99, madeira.quantidade);
        jogo.Rodar("type Canvas/Loja/Content/0/Quantidade 2");
        Assert.Equal(2, madeira.quantidade);

        // comprar soma na pilha que o player ja tem e tira o preco da carteira
        tela = jogo.Rodar("button Canvas/Loja/Content/0/Comprar");
        // Money starts at 200, as the restart test shows. Two Madeira at R$ 5,00 cost 10, leaving
        // 190, and they join the existing stack of 3 to make 5.
        Assert.Contains("Canvas/Carteira: Grana: 190", tela);
        Assert.Contains("Comprou 2 Madeira", tela);
        Assert.Equal(5, Inventario.inventario.listaItens.Single(i => i.itemName == "Madeira").quantidade);

        tela = jogo.Rodar("type Canvas/Loja/Content/2/Quantidade 20", "button Canvas/Loja/Content/2/Comprar");
        // Twenty Cimento cost more than the 190 left, so the purchase is refused, no money is
        // taken and nothing is added.
        Assert.Contains("Dinheiro insuficiente", tela);
        Assert.Contains("Canvas/Carteira: Grana: 190", tela);
        Assert.DoesNotContain(Inventario.inventario.listaItens, i => i.itemName == "Cimento");

        jogo.Rodar("key Escape");
        // Escape closes the open shop instead of quitting. Reopening with E and closing with
        // Fechar hides it again, and quitRequested stays false throughout.
        Assert.False(gcLoja());
        jogo.Rodar("key E", "button Canvas/Loja/Fechar");
        Assert.False(gcLoja());
        Assert.False(Application.quitRequested);
    }

    /// <summary>
    /// Reads whether the shop panel held by the GameController is active.
    /// </summary>
    static bool gcLoja() => GameController.gameController.UILojaTiozao.activeSelf;

    [Fact]
    public void HotbarNumeraEDestacaSoOSlotComItem()
    {
        var jogo = Anfitriao.Iniciar();
        string tela = jogo.Rodar("frames 1");
        Assert.Contains("Canvas/Hotbar/Slot3/Numero: 3", tela);
        // Indexes 0 to 2 of this array are Slot1 to Slot3.
        var slots = Enumerable.Range(1, 3).Select(i => jogo.Em<HotbarUI>("Canvas/Hotbar/Slot" + i)).ToArray();

        // Alpha1 gives slot 1 the selected colour and leaves the other slots in the normal colour.
        jogo.Rodar("key Alpha1");
        Assert.Equal(slots[0].selectedColor, slots[0].imageBackground.color);
        Assert.Equal(slots[0].normalColor, slots[1].imageBackground.color);

        jogo.Rodar("key Alpha2"); // o destaque passa ao machado
        Assert.Equal(slots[1].selectedColor, slots[1].imageBackground.color);
        Assert.Equal(slots[0].normalColor, slots[0].imageBackground.color);
    }

    [Fact]
    public void EscFechaOInventarioESemNadaAbertoSaiDoJogo()
    {
        var jogo = Anfitriao.Iniciar();
        // Erros captures what scripts write to standard error, so an empty result means closing
        // the inventory with Escape threw nothing.
        Assert.Empty(jogo.Erros("key I", "key Escape", "frames 1")); // sem estrutura em frente
        Assert.False(Inventario.inventario.UIInventario.activeSelf);
        Assert.False(jogo.Terminou);

        // With nothing left open, Escape ends the game.
        jogo.Rodar("key Escape");
        Assert.True(jogo.Terminou);
    }
}
