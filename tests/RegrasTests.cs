/*
 * Checks two rules on a reset engine: the repair reward worked out from resource costs after one
 * frame, and how the shop button parses a typed quantity.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using Xunit;

// O motor e um mundo estatico so: os testes rodam um de cada vez.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RegrasTests
{
    [Fact]
    public void RecompensaDoReparoSomaOsCustosAplicaAPorcentagemEArredonda()
    {
        // Each test resets the shared engine first, because objects here are built by hand instead
        // of loaded from the example scene.
        Engine.Reset();
        var go = new GameObject("Reparo");
        var reparo = go.AddComponent<Reparo>();
        var madeira = go.AddComponent<RecursosNecessariosUI>();
        var metal = go.AddComponent<RecursosNecessariosUI>();
        madeira.custoCompra = 40;
        metal.custoCompra = 61;
        reparo.listaRecursosNecessarios = new List<RecursosNecessariosUI> { madeira, metal };
        reparo.porcentagemGanho = 0.25f;
        reparo.custoMinimo = 50;

        // One frame lets the repair compute somaCustos, 40 + 61 = 101, and its reward from those
        // costs.
        Engine.Frame();

        Assert.Equal(101, reparo.somaCustos);
        Assert.Equal(75, reparo.recompensa); // 101 * 0.25 + 50 = 75.25
    }

    /// <summary>
    /// Empty or non-numeric text falls back to 1, 1500 is capped at 1000, and the field text is
    /// rewritten to the resulting quantity.
    /// </summary>
    [Theory]
    [InlineData("", 1)]
    [InlineData("4a", 1)]
    [InlineData("1500", 1000)]
    [InlineData("42", 42)]
    public void QuantidadeDigitadaNaLojaObedeceAsRegras(string digitado, int esperado)
    {
        Engine.Reset();
        var btn = new GameObject("BtnItemLoja").AddComponent<BtnItemLoja>();
        btn.inputField = new GameObject("InputField").AddComponent<TMP_InputField>();
        btn.inputField.text = digitado;

        btn.valorDigitado();

        Assert.Equal(esperado, btn.quantidade);
        Assert.Equal(esperado.ToString(), btn.inputField.text);
    }
}
