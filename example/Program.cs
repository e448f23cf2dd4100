using System;

// Faz a parte do host: carrega a cena "Oficina", le comandos da entrada padrao, um por linha,
// roda os quadros e mostra a tela como texto depois de cada comando.
public static class Program
{
    public static void Main()
    {
        var jogo = Anfitriao.Iniciar();
        Console.WriteLine(jogo.Tela());
        string linha;
        while (!jogo.Terminou && (linha = Console.ReadLine()) != null)
        {
            if (string.IsNullOrWhiteSpace(linha) || linha.TrimStart().StartsWith("#")) continue;
            Console.WriteLine("> " + linha.Trim());
            try { Console.WriteLine(jogo.Executar(linha)); }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("erro: " + e.Message);
            }
        }
    }
}
