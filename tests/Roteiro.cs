using System;
using System.IO;
using UnityEngine;

// Roda comandos do exemplo, como um jogador os digitaria, e devolve a ultima tela.
static class Roteiro
{
    public static string Rodar(this Anfitriao jogo, params string[] comandos)
    {
        string tela = "";
        foreach (var c in comandos) tela = jogo.Executar(c);
        return tela;
    }

    // Roda os comandos e devolve as excecoes que os scripts lancaram (o motor as escreve no erro padrao).
    public static string Erros(this Anfitriao jogo, params string[] comandos)
    {
        var erros = new StringWriter();
        var antes = Console.Error;
        Console.SetError(erros);
        try { jogo.Rodar(comandos); }
        finally { Console.SetError(antes); }
        return erros.ToString();
    }

    public static T Em<T>(this Anfitriao jogo, string caminho) => jogo.Achar(caminho).GetComponent<T>();
}
