/*
 * Plays the sample scene through Anfitriao with command strings (walk, key, hold, hover, button,
 * type, pointer, slide, click, frames) and checks the screen text that Rodar returns and the
 * components reached by hierarchy path. The shared step arrays chain into longer runs:
 * ItemNaBancada leaves the customer's bike on the bench with copper in the player's inventory,
 * Consertar repairs it, and ProximaEstacao and EstacaoAnterior step one station right or left.
 * Each test calls Anfitriao.Iniciar first and then reads game state through the objects it finds,
 * including the static Inventario.inventario.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// As estacoes da oficina pela cena do exemplo: mesa, inventario da estrutura, conserto (com o
// texto do cliente virado para a camera), polimento, pintura, serradeira, forja e posicionar e mover estruturas.
public class EstacoesTests
{
    // pega a bicicleta do cliente, compra 2 cobre refinado e poe a bicicleta na bancada
    static readonly string[] ItemNaBancada = { "frames 420", "walk 1 0 60", "walk 0 -1 50", "key E",
        "walk -1 0 240", "walk 0 -1 100", "key E", "frames 1", "type Canvas/Loja/Content/6/Quantidade 2",
        "button Canvas/Loja/Content/6/Comprar", "key Escape", "walk 1 0 120", "walk 0 1 250", "key E" };

    // passa madeira e cobre para a bancada, fecha e martela ate consertar
    static readonly string[] Consertar = { "key F", "frames 1", "hover Canvas/Inventario/Content/0", "key T",
        "frames 1", "hover Canvas/Inventario/Content/1", "key T", "frames 1", "key F", "hold R 220", "frames 1" };

    // da bancada ate a estacao 4 unidades a direita, de frente para ela
    static readonly string[] ProximaEstacao = { "walk 0 -1 15", "walk -1 0 60", "walk 0 1 15", "frames 30" };
    static readonly string[] EstacaoAnterior = { "walk 0 -1 15", "walk 1 0 60", "walk 0 1 15", "frames 30" };

    /// <summary>
    /// Returns the DescarregarCarga component of a station under "Estacoes/", through which the
    /// tests read the item set down on that station.
    /// </summary>
    static DescarregarCarga Mesa(Anfitriao jogo, string estacao) => jogo.Em<DescarregarCarga>("Estacoes/" + estacao);

    [Fact]
    public void MesaRecebeOItemDaMaoMostraOModeloEDevolve()
    {
        var jogo = Anfitriao.Iniciar();
        // Takes the bike from the customer with E and walks straight to the bench without the shop
        // stop of ItemNaBancada.
        jogo.Rodar("frames 420", "walk 1 0 60", "walk 0 -1 50", "key E", "walk -1 0 120", "walk 0 1 150");
        var mesa = Mesa(jogo, "Bancada");

        // Rodar returns the screen text, and its last part names what the player carries.
        string tela = jogo.Rodar("key E", "frames 1");
        Assert.EndsWith("na mao: nada", tela);
        Assert.Equal("Bicicleta", mesa.item.itemName);
        // The station shows its model as the first child of itemPrefab3D, a clone of the broken
        // bike prefab.
        Assert.Equal("BicicletaQuebrada(Clone)", mesa.itemPrefab3D.GetChild(0).name);

        // A second E on the same station gives the bike back and removes the model, leaving
        // itemPrefab3D with no children.
        tela = jogo.Rodar("key E", "frames 1");
        Assert.EndsWith("na mao: Bicicleta", tela);
        Assert.Null(mesa.item);
        Assert.Equal(0, mesa.itemPrefab3D.childCount);
    }

    [Fact]
    public void InventarioDaEstruturaMostraTarefasEPassaRecursosNosDoisSentidos()
    {
        var jogo = Anfitriao.Iniciar();
        jogo.Rodar(ItemNaBancada);
        var bancada = jogo.Em<Estrutura>("Estacoes/Bancada");

        string tela = jogo.Rodar("key F", "frames 1");
        Assert.Contains("Canvas/InventarioEstrutura/Nome: Bancada", tela);
        Assert.Contains("Canvas/RecursosNecessarios/Content/TextoTarefa(Clone):  Reparo R$ 38", tela);
        Assert.Contains("Canvas/RecursosNecessarios/Content/TextoTarefa(Clone):    CobreRefinado: 0/2", tela);
        Assert.Contains("Canvas/RecursosNecessarios/Content/TextoTarefa(Clone):  Pintura R$ 25", tela);

        // Slot 2 of the player's inventory holds the refined copper bought in ItemNaBancada; T
        // moves the whole stack, which fills the 2/2 that the repair task asks for.
        tela = jogo.Rodar("hover Canvas/Inventario/Content/2", "key T", "frames 1");
        Assert.Contains("CobreRefinado: 2/2", tela);
        Assert.Equal(new[] { "Cobre refinado" }, bancada.listaItens.Select(i => i.itemName));

        // fechar com Esc e abrir de novo mostra o slot uma vez so
        jogo.Rodar("key Escape", "key F", "frames 1");
        Assert.Equal(1, jogo.Achar("Canvas/InventarioEstrutura/Content").transform.childCount);

        // ParaPlayer sends the hovered slot of the structure's inventory back to the player.
        tela = jogo.Rodar("hover Canvas/InventarioEstrutura/Content/0", "button Canvas/InventarioEstrutura/ParaPlayer", "frames 1");
        Assert.Empty(bancada.listaItens);
        Assert.Contains("CobreRefinado: 0/2", tela); // a tarefa volta a pedir o cobre
        // Single also checks that the returned copper joined one stack of 2 instead of adding a
        // second entry.
        Assert.Equal(2, Inventario.inventario.listaItens.Single(i => i.itemName == "Cobre refinado").quantidade);

        // F, o botao de fechar e o Esc fecham
        jogo.Rodar("key F", "frames 1");
        Assert.False(Inventario.inventario.UIInventarioEstrutura.activeSelf);
        // Each closing starts with F because the step before left the panel shut.
        jogo.Rodar("key F", "button Canvas/InventarioEstrutura/Fechar", "frames 1");
        Assert.False(bancada.abrirInventario);
        // Closing with the button also hides the player's own inventory.
        Assert.False(Inventario.inventario.UIInventario.activeSelf);
        jogo.Rodar("key F", "key Escape", "frames 1");
        Assert.False(bancada.abrirInventario);
        Assert.False(Inventario.inventario.UIInventarioEstrutura.activeSelf);

        // a polidora nao aceita recursos
        jogo.Rodar("key E");
        // The E just before picks the bike back up from the bench, so the player reaches the
        // polisher carrying it and offers slot 0 with T.
        jogo.Rodar(ProximaEstacao);
        tela = jogo.Rodar("key F", "frames 1", "hover Canvas/Inventario/Content/0", "key T", "frames 1");
        Assert.Contains("Polidora não aceita recursos", tela);
    }

    [Fact]
    public void ConsertarGastaOsRecursosEOClientePagaAoReceber()
    {
        var jogo = Anfitriao.Iniciar();
        // The customer is taken before the run so its destruction can be checked at the end.
        var cliente = jogo.Em<NPCController>("Cliente(Clone)");
        jogo.Rodar(ItemNaBancada);
        var mesa = Mesa(jogo, "Bancada");

        // sem os recursos na bancada o martelo nao conserta
        jogo.Rodar("hold R 30");
        // Thirty frames of R on the broken bike leave porcentagemReparo at 0 while the bench still
        // holds no resources.
        Assert.Equal(0, mesa.item.porcentagemReparo);

        // The first nine steps of Consertar move both resources onto the bench and close its
        // panel, but do not hold R.
        jogo.Rodar(Consertar.Take(9).ToArray());
        // Holding R for 100 of the 220 frames that Consertar uses shows the bar partly filled.
        jogo.Rodar("hold R 100");
        // With precision 1 both values are rounded to one decimal, so any fillAmount from 0.45 up
        // to below 0.55 passes.
        Assert.Equal(0.5f, jogo.Em<Image>("Canvas/BarraProgresso/Preenchimento").fillAmount, 1);
        Assert.True(jogo.Achar("Canvas/BarraProgresso").activeSelf);
        Assert.Equal(2, jogo.Achar("Player/Modelo/MaoDireita").transform.childCount); // a marreta na mao

        // The further 120 frames bring the hold to 220 frames, the same as Consertar.
        string tela = jogo.Rodar("hold R 120", "frames 1");
        Assert.Contains("Item reparado!", tela);
        Assert.False(mesa.item.isBroken);
        Assert.Equal(new[] { 2 }, jogo.Em<Estrutura>("Estacoes/Bancada").listaItens.Select(i => i.quantidade)); // 3 madeiras - 1, o cobre acabou
        Assert.Equal("BicicletaNormal(Clone)", mesa.itemPrefab3D.GetChild(0).name);

        // E picks the repaired bike up, the walks go back to the customer, and the second E hands
        // it over.
        tela = jogo.Rodar("key E", "walk 0 -1 150", "walk 1 0 120", "key E");
        Assert.Contains("Canvas/Carteira: Grana: 208", tela); // 170 + 38
        Assert.Contains("Cliente(Clone)/Texto: Eba, obrigado!", tela);
        Assert.True(cliente.missaoCumprida);

        // o texto do cliente fica de costas para a camera que anda, antes de sumir em 1 s
        var texto = cliente.transform.GetChild(1);
        // antes is read before the camera moves, so the second check proves the text turned with
        // the camera rather than only starting out facing away.
        Vector3 antes = texto.forward;
        jogo.Rodar("walk -1 0 50", "frames 1");
        Vector3 longeDaCamera = (texto.position - Camera.main.transform.position).normalized;
        // Both vectors have unit length, so a distance under 1e-3 means the text's forward points
        // along the line from the camera to the text.
        Assert.True(Vector3.Distance(longeDaCamera, texto.forward) < 1e-3f);
        Assert.True(Vector3.Distance(antes, texto.forward) > 0.05f);

        // Four hundred frames are more than enough for the 1 s before the customer goes away.
        jogo.Rodar("frames 400");
        // Assert.False on the component uses Object's conversion to bool, so it passes once the
        // customer has been destroyed.
        Assert.False(cliente);
    }

    [Fact]
    public void CobreAMenosNaBancadaNaoDeixaConsertar()
    {
        var jogo = Anfitriao.Iniciar();
        // Replacing "Quantidade 2" with "Quantidade 1" in the type command buys a single refined
        // copper.
        jogo.Rodar(ItemNaBancada.Select(c => c.Replace("Quantidade 2", "Quantidade 1")).ToArray());

        // Eight steps stop before the F that closes the panel, so the task list is still on screen
        // and reads 1/2.
        string tela = jogo.Rodar(Consertar.Take(8).ToArray());
        Assert.Contains("CobreRefinado: 1/2", tela);
        // The rest of Consertar closes the panel and holds R for 220 frames, which with only 1 of
        // 2 copper repairs nothing.
        jogo.Rodar(Consertar.Skip(8).ToArray());
        Assert.True(Mesa(jogo, "Bancada").item.isBroken);
        Assert.Equal(0, Mesa(jogo, "Bancada").item.porcentagemReparo);
    }

    [Fact]
    public void PolidoraPoleOItemConsertado()
    {
        var jogo = Anfitriao.Iniciar();
        // After the repair, the appended E picks the bike up and ProximaEstacao carries it to the
        // polisher.
        jogo.Rodar(ItemNaBancada.Concat(Consertar).Append("key E").Concat(ProximaEstacao).ToArray());
        var mesa = Mesa(jogo, "Polidora");

        // E sets the bike on the polisher, and two frames let the hint appear.
        string tela = jogo.Rodar("key E", "frames 2");
        Assert.Contains("Canvas/MensagemRegra: Aperte R para polir", tela);
        // A single press of R followed by 200 frames is enough; polishing runs on without R held.
        jogo.Rodar("key R", "frames 200");
        Assert.True(mesa.item.isPolished);
        Assert.True(mesa.item.tarefas.tarefaPolimento.concluido);
        // Single also checks that the material has exactly one _Smoothness entry.
        Assert.Equal(0.8f, mesa.item.GetComponent<MeshRenderer>().sharedMaterial.floatProperties.Single(p => p.Key == "_Smoothness").Value);
        Assert.Equal("53", Inventario.inventario.textRecompensaTotal.text); // reparo 38 + polimento 15
    }

    [Fact]
    public void MaquinaDePintarPintaOItemConsertado()
    {
        var jogo = Anfitriao.Iniciar();
        // Two ProximaEstacao steps take the bike two stations, 8 units, right of the bench to the
        // painter.
        jogo.Rodar(ItemNaBancada.Concat(Consertar).Append("key E").Concat(ProximaEstacao).Concat(ProximaEstacao).ToArray());
        var mesa = Mesa(jogo, "Pintura");

        jogo.Rodar("key E", "frames 2", "key R", "frames 220");
        Assert.True(mesa.item.isPainted);
        Assert.True(mesa.item.tarefas.tarefaPintura.concluido);
        // Color is compared by value here, so the painted colour must match these three components
        // exactly.
        Assert.Equal(new Color(0.2135991f, 0.547955f, 0.6037736f), mesa.item.GetComponent<MeshRenderer>().sharedMaterial.color);
        // Assert.Same requires the item to use the very material instance of the plate in the
        // painter's model, not a copy.
        Assert.Same(mesa.item.GetComponent<MeshRenderer>().sharedMaterial, jogo.Em<MeshRenderer>("Estacoes/Pintura/SlotPrefab/PinturaModelo/Suporte/Eixo/Prato/0").sharedMaterial);
    }

    [Fact]
    public void ItemQuebradoNaoEPolidoNemPintado()
    {
        var jogo = Anfitriao.Iniciar();
        // Walking left for 180 frames instead of the 120 of the first test carries the broken bike
        // one station past the bench to the polisher, since ProximaEstacao moves one station in 60
        // frames.
        jogo.Rodar("frames 420", "walk 1 0 60", "walk 0 -1 50", "key E", "walk -1 0 180", "walk 0 1 150", "key E");
        var polidora = Mesa(jogo, "Polidora");

        // Two frames after setting the bike down, R and 200 frames would polish a repaired item,
        // as in PolidoraPoleOItemConsertado.
        string tela = jogo.Rodar("frames 2", "key R", "frames 200");
        Assert.Contains("Canvas/MensagemRegra: O objeto nao pode estar quebrado para polir", tela);
        Assert.False(polidora.item.isPolished);

        // E takes the broken bike back from the polisher so it can be carried to the painter.
        jogo.Rodar("key E");
        tela = jogo.Rodar(ProximaEstacao.Concat(new[] { "key E", "frames 2", "key R", "frames 200" }).ToArray());
        Assert.Contains("Canvas/MensagemRegra: O objeto nao pode estar quebrado para pintar", tela);
        Assert.False(Mesa(jogo, "Pintura").item.isPainted);
    }

    [Fact]
    public void RSoLigaAMaquinaDaEstacaoEmFrente()
    {
        var jogo = Anfitriao.Iniciar();
        // The repaired bike is set on the polisher, and the player then stands before the painter
        // with empty hands.
        jogo.Rodar(ItemNaBancada.Concat(Consertar).Append("key E").Concat(ProximaEstacao).Append("key E").Concat(ProximaEstacao).ToArray());

        // o item na polidora e o player diante da pintura
        Assert.Empty(jogo.Erros("key R", "frames 1"));
        // Erros runs the commands and the test expects it to return nothing, and R in front of the
        // painter must not polish the bike on the neighbouring station.
        Assert.False(Mesa(jogo, "Polidora").item.isPolished);

        // o item na pintura e o player diante da polidora
        jogo.Rodar(EstacaoAnterior.Append("key E").Concat(ProximaEstacao).Append("key E").Concat(EstacaoAnterior).ToArray());
        // The bike now sits on the painter while the player faces the polisher, so R must neither
        // fail nor paint it.
        Assert.Empty(jogo.Erros("key R", "frames 1"));
        Assert.False(Mesa(jogo, "Pintura").item.isPainted);
    }

    [Fact]
    public void SerradeiraCortaUmGalhoEmUmaMadeiraPorCorte()
    {
        var jogo = Anfitriao.Iniciar();
        // Walks from the start to the sawmill without taking the bike and opens its inventory with
        // F.
        jogo.Rodar("walk -1 0 240", "walk 0 1 100", "key F", "frames 1");
        Assert.True(jogo.Achar("Canvas/BarraProgressoEstrutura").activeSelf); // as outras estruturas, fechadas, nao a apagam
        // Slot 1 holds the branches; T sends them, F closes, and two frames let the hint show.
        jogo.Rodar("hover Canvas/Inventario/Content/1", "key T", "key F", "frames 2");
        var estrutura = jogo.Em<Estrutura>("Estacoes/Serradeira");
        Assert.Contains("Canvas/MensagemRegra: Aperte E para cortar material", jogo.Rodar("frames 1"));

        // After 60 frames of cutting, the blade's Animator is enabled; another 60 frames finish
        // one cut.
        jogo.Rodar("key E", "frames 60");
        Assert.True(jogo.Em<Animator>("Estacoes/Serradeira/SlotPrefab/SerradeiraModelo/Serra/4").enabled); // lamina girando
        jogo.Rodar("frames 60");
        // One cut turns one branch into one wood, so two branches must have gone in.
        Assert.Equal(new[] { ("Galho", 1), ("Madeira", 1) }, estrutura.listaItens.Select(i => (i.itemName, i.quantidade)));

        // com o inventario da serradeira fechado, T no inventario do player nao passa a madeira
        jogo.Rodar("key I", "hover Canvas/Inventario/Content/0", "key T", "frames 1", "key I");
        Assert.Equal(new[] { ("Galho", 1), ("Madeira", 1) }, estrutura.listaItens.Select(i => (i.itemName, i.quantidade)));

        // The second cut uses the last branch; its empty entry goes away and the wood stacks to 2.
        jogo.Rodar("key E", "frames 130");
        Assert.Equal(new[] { ("Madeira", 2) }, estrutura.listaItens.Select(i => (i.itemName, i.quantidade)));
    }

    [Fact]
    public void ForjaQueimaMadeiraEsquentaComOFoleERefinaCobreEMetal()
    {
        var jogo = Anfitriao.Iniciar();
        // Buys items 4, 3, 0 (two of them) and 7 in the shop, walks to the forge and opens it with
        // F.
        jogo.Rodar("walk -1 0 180", "walk 0 -1 150", "key E", "frames 1", "button Canvas/Loja/Content/4/Comprar",
            "button Canvas/Loja/Content/3/Comprar", "type Canvas/Loja/Content/0/Quantidade 2", "button Canvas/Loja/Content/0/Comprar",
            "button Canvas/Loja/Content/7/Comprar", "key Escape", "walk -1 0 120", "walk 0 1 250", "key F", "frames 1");
        var forja = jogo.Em<Forja>("Estacoes/Forja");
        var estrutura = forja.GetComponent<Estrutura>();
        const string faisca = "Canvas/InterfaceForja/Faisca";

        // Pointer down, slide to 1 and pointer up stand for the player dragging the spark slider
        // across once.
        string tela = jogo.Rodar($"pointer down {faisca}", $"slide {faisca} 1", $"pointer up {faisca}");
        Assert.Contains("Forja sem combustivel", tela);
        Assert.False(forja.acendeuForja);

        // so recursos entram: a bancada comprada fica com o player
        jogo.Rodar("hover Canvas/Inventario/Content/4", "key T", "frames 1");
        Assert.Empty(estrutura.listaItens);
        // Five stacks stay in the player's inventory, so the purchased bench was not moved.
        Assert.Equal(5, jogo.Achar("Canvas/Inventario/Content").transform.childCount);

        // so com o cobre a forja nao acende
        jogo.Rodar("hover Canvas/Inventario/Content/2", "key T", "frames 20", $"pointer down {faisca}", $"slide {faisca} 1", $"pointer up {faisca}", "frames 65");
        // Copper alone gives no fuel, so the spark leaves the forge unlit and the fire loop
        // silent.
        Assert.False(forja.acendeuForja);
        Assert.False(forja.audioFogoAcessoLoop.isPlaying);

        // madeira e metal para a forja; com a faisca de volta ao inicio, uma passada rapida acende
        foreach (int i in new[] { 0, 1 }) jogo.Rodar($"hover Canvas/Inventario/Content/{i}", "key T", "frames 1");
        // Twenty frames pass before the spark drag, and 65 frames follow it.
        jogo.Rodar("frames 20", $"pointer down {faisca}", $"slide {faisca} 1", $"pointer up {faisca}", "frames 65");
        Assert.True(forja.acendeuForja);
        // Right after lighting, temperaturaAtual reads 3.
        Assert.Equal(3, forja.temperaturaAtual);
        Assert.Equal(4, estrutura.listaItens.Single(i => i.itemName == "Madeira").quantidade);
        Assert.Equal(0.3f, forja.audioFogoAcessoLoop.volume);

        // Presses the bellows every 15 frames, at most 40 times, until temperaturaAtual reaches
        // 455.
        for (int i = 0; i < 40 && forja.temperaturaAtual < 455; i++) jogo.Rodar("button Canvas/InterfaceForja/Fole", "frames 15");
        // At that heat 320 frames refine all the raw copper while the raw metal stays raw.
        jogo.Rodar("frames 320");
        Assert.Contains(estrutura.listaItens, i => i.itemName == "Cobre refinado");
        Assert.DoesNotContain(estrutura.listaItens, i => i.itemName == "Cobre bruto");
        Assert.Contains(estrutura.listaItens, i => i.itemName == "Metal bruto"); // abaixo de 600

        // Up to 20 more bellows presses push the forge to 605, above the 600 the metal needs.
        for (int i = 0; i < 20 && forja.temperaturaAtual < 605; i++) jogo.Rodar("button Canvas/InterfaceForja/Fole", "frames 15");
        jogo.Rodar("frames 440");
        Assert.Contains(estrutura.listaItens, i => i.itemName == "Metal refinado");
        Assert.DoesNotContain(estrutura.listaItens, i => i.itemName == "Metal bruto");

        // a madeira acaba e a forja apaga com o fole recarregando: o fole volta a funcionar
        for (int i = 0; i < 2000 && (forja.itemCombustivel || estrutura.listaItens.Any(m => m.itemName == "Madeira")); i++) jogo.Rodar("frames 1");
        // Waits up to 60 frames until timerTemp reaches 0.9 before pressing the bellows.
        for (int i = 0; i < 60 && forja.timerTemp < 0.9f; i++) jogo.Rodar("frames 1");
        // With the fire out, pressing the bellows does not light it again, and the button stays
        // interactable.
        jogo.Rodar("button Canvas/InterfaceForja/Fole", "frames 30");
        Assert.False(forja.acendeuForja);
        Assert.True(forja.btnAssoprador.interactable);

        jogo.Rodar("key F", "walk 0 -1 60");
        // Closing the forge and walking away for 60 frames brings the fire loop's volume down to
        // 0.
        Assert.Equal(0, forja.audioFogoAcessoLoop.volume);
    }

    [Fact]
    public void EstruturaCompradaEPosicionadaNumSlotLivreEFunciona()
    {
        var jogo = Anfitriao.Iniciar();
        // Buys item 7, opens the inventory, and right-clicks slot 2 with click 1 to open the
        // context menu.
        jogo.Rodar("walk -1 0 180", "walk 0 -1 150", "key E", "frames 1", "button Canvas/Loja/Content/7/Comprar", "key Escape",
            "key I", "hover Canvas/Inventario/Content/2", "click 1");
        Assert.True(jogo.Em<Button>("Canvas/MenuBotaoDireito/Posicionar").interactable);

        // Posicionar removes the bench from the inventory and puts a Construcao preview under
        // Player/MoverEstrutura.
        jogo.Rodar("button Canvas/MenuBotaoDireito/Posicionar", "frames 2");
        var construcao = jogo.Em<Construcao>("Player/MoverEstrutura/0/SlotPrefab/0");
        Assert.Equal(new Color(1, 0, 0, 0.5f), construcao.materialFicticio.color); // vermelha longe de um slot
        Assert.DoesNotContain(Inventario.inventario.listaItens, i => i.itemName == "Bancada");

        // The walks take the preview onto a free slot; 30 frames let its colour and the hint
        // update.
        string tela = jogo.Rodar("walk 1 0 90", "walk 0 1 400", "walk 0 -1 8", "frames 30");
        Assert.Contains("Canvas/MensagemMover: Aperte M para posicionar Bancada", tela);
        Assert.Equal(new Color(0.357f, 0.702f, 0.867f, 0.5f), construcao.materialFicticio.color); // azul sobre o slot

        // M places the structure; the later walk and 20 frames move the player clear of it.
        jogo.Rodar("key M", "frames 2", "walk 0 -1 5", "frames 20");
        var nova = Inventario.inventario.estrutura;
        // Inventario.inventario.estrutura then refers to the placed structure, which sits on the
        // slot's position.
        Assert.Equal(new Vector3(6, 0, -14), nova.transform.position);
        // Once placed, the model under slotPrefabEstrutura is a Bancada again instead of the
        // preview.
        Assert.True(nova.slotPrefabEstrutura.GetChild(0).GetComponent<Bancada>());
        tela = jogo.Rodar("key F", "frames 1");
        Assert.Contains("Canvas/InventarioEstrutura/Nome: Bancada", tela);
    }

    [Fact]
    public void EstruturaInstaladaEMovidaParaOutroSlot()
    {
        var jogo = Anfitriao.Iniciar();
        var bancada = jogo.Em<Estrutura>("Estacoes/Bancada");
        // M in front of the existing bench picks it up: it is parented to Player/MoverEstrutura
        // and its model becomes a Construcao.
        jogo.Rodar("walk -1 0 60", "walk 0 1 100", "frames 2", "key M", "frames 2");
        Assert.Same(jogo.Achar("Player/MoverEstrutura"), bancada.transform.parent.gameObject);
        Assert.True(bancada.slotPrefabEstrutura.GetChild(0).GetComponent<Construcao>());
        // The carried bench's collider is off, and it comes back on when the bench is set down.
        Assert.False(bancada.GetComponent<BoxCollider>().enabled);

        // The walk ends over another free slot, and M sets the bench there.
        jogo.Rodar("walk 0 -1 15", "walk -1 0 90", "walk 0 1 165", "walk 0 -1 8", "frames 30", "key M", "frames 2");
        Assert.Null(bancada.transform.parent);
        // The new slot is 4 units along x from the one used in the previous test, the same spacing
        // as between stations.
        Assert.Equal(new Vector3(10, 0, -14), bancada.transform.position);
        Assert.True(bancada.GetComponent<BoxCollider>().enabled);
        Assert.True(bancada.slotPrefabEstrutura.GetChild(0).GetComponent<Bancada>());
    }
}
