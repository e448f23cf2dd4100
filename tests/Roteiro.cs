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

    public static T Em<T>(this Anfitriao jogo, string caminho) => jogo.Achar(caminho).GetComponent<T>();
}
