/*
 * Runs the Oficina scene as a session driven by text commands. Iniciar resets the engine,
 * registers and loads the scene, runs one frame and returns a host. Each Executar call then turns
 * one command line into simulated input or a UI event, delivered inside a frame, and returns a
 * text dump of the screen. Keys and axes are set before a run of frames and cleared after it, so
 * no command leaves input held. Objects are located by slash-separated paths through Achar. Tela
 * and Inspecionar walk the active scene to render its texts and component fields as text.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// O host: roda os quadros do motor, da a entrada do jogador (teclado, mouse e os eventos de UI)
// e mostra a tela como texto.
public class Anfitriao
{
    /// <summary>
    /// Object that last received pointer-enter from a hover command; the next hover sends it
    /// pointer-exit first. It starts null, so the first hover sends only enter.
    /// </summary>
    GameObject sobOPonteiro;

    /// <summary>
    /// Becomes true once the application asks to quit; from then on, frame loops and UI events stop
    /// running.
    /// </summary>
    public bool Terminou => Application.quitRequested;

    public static Anfitriao Iniciar()
    {
        // With the invariant culture, float.Parse in commands and the number formatting in the
        // dumps do not depend on the machine's locale, so "0.5" parses as one half.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Engine.Reset();
        SceneManager.RegisterScene("Oficina", Oficina.Construir);
        SceneManager.LoadScene("Oficina");
        // One frame runs before the host is returned, so the loaded scene has been through a frame
        // before the first command.
        Engine.Frame();
        return new Anfitriao();
    }

    // Roda um comando e devolve a tela (ou o inspetor, para inspect).
    public string Executar(string linha)
    {
        // The line is split on spaces with empty entries dropped, so repeated spaces do no harm.
        // The first token picks the command and the rest are its arguments. A blank line leaves no
        // first token, and indexing it throws.
        string[] p = linha.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A single PointerEventData from the current EventSystem serves every pointer event this
        // command sends.
        var dados = new PointerEventData(EventSystem.current);
        switch (p[0])
        {
            case "frames": Quadros(int.Parse(p[1])); break;
            case "key": Segurar(p[1], 1); break;
            case "hold": Segurar(p[1], int.Parse(p[2])); break;
            // walk H V N [run] sets both movement axes for N frames and holds LeftShift only when
            // the fifth token is run. For example, walk 1 0 30 run moves along positive horizontal
            // for 30 frames with shift held. Afterwards both axes go back to 0 and shift is
            // released.
            case "walk":
                Input.SetAxis("Horizontal", float.Parse(p[1]));
                Input.SetAxis("Vertical", float.Parse(p[2]));
                Input.SetKey(KeyCode.LeftShift, p.Length > 4 && p[4] == "run");
                Quadros(int.Parse(p[3]));
                Input.SetAxis("Horizontal", 0);
                Input.SetAxis("Vertical", 0);
                Input.SetKey(KeyCode.LeftShift, false);
                break;
            // Only moves the pointer and runs no frame; the new position takes effect with the
            // next command that runs frames.
            case "mouse": Input.mousePosition = new Vector3(float.Parse(p[1]), float.Parse(p[2]), 0); break;
            // Presses mouse button N for exactly one frame, then releases it.
            case "click":
                Input.SetMouseButton(int.Parse(p[1]), true);
                Quadros(1);
                Input.SetMouseButton(int.Parse(p[1]), false);
                break;
            case "button":
                // Clicks the Button component directly instead of going through Enviar's search up
                // the hierarchy.
                var botao = Exigir<Button>(p[1]);
                Evento(() => botao.OnPointerClick(dados));
                break;
            case "hover":
                // The path is resolved before the frame, so a bad path throws without running a
                // frame.
                var alvo = Achar(p[1]);
                Evento(() =>
                {
                    if (sobOPonteiro) Enviar<IPointerExitHandler>(sobOPonteiro, h => h.OnPointerExit(dados));
                    sobOPonteiro = alvo;
                    Enviar<IPointerEnterHandler>(alvo, h => h.OnPointerEnter(dados));
                });
                break;
            case "pointer":
                var objeto = Achar(p[2]);
                if (p[1] == "down") Evento(() => Enviar<IPointerDownHandler>(objeto, h => h.OnPointerDown(dados)));
                else if (p[1] == "up") Evento(() => Enviar<IPointerUpHandler>(objeto, h => h.OnPointerUp(dados)));
                else if (p[1] == "click") Evento(() => Enviar<IPointerClickHandler>(objeto, h => h.OnPointerClick(dados)));
                else throw new ArgumentException("pointer down|up|click");
                break;
            case "slide":
                var slider = Exigir<Slider>(p[1]);
                // The value is parsed and assigned inside the frame. A slider that is not
                // interactable keeps its value.
                Evento(() => { if (slider.interactable) slider.value = float.Parse(p[2]); });
                break;
            case "type":
                var campo = Exigir<TMP_InputField>(p[1]);
                // Every token after the path is rejoined with single spaces, so "type Campo ola
                // mundo" sets "ola mundo".
                string texto = string.Join(" ", p.Skip(2));
                // Setting the text and then invoking onEndEdit imitates a user finishing an edit,
                // so end-edit listeners receive the typed value.
                Evento(() => { campo.text = texto; campo.onEndEdit.Invoke(texto); });
                break;
            case "inspect": return Inspecionar(Achar(p[1]));
            default: throw new ArgumentException("comando desconhecido: " + p[0]);
        }
        return Tela();
    }

    void Quadros(int n)
    {
        // The quit check runs on every iteration, so a quit during a frame stops the loop. An n of
        // zero or less runs nothing.
        for (int i = 0; i < n && !Terminou; i++) Engine.Frame();
    }

    void Segurar(string tecla, int quadros)
    {
        // The key name is matched against KeyCode ignoring case, so "space" and "Space" both work.
        // An unknown name throws before any key is pressed.
        var k = Enum.Parse<KeyCode>(tecla, true);
        Input.SetKey(k, true);
        Quadros(quadros);
        Input.SetKey(k, false);
    }

    // Os eventos de UI chegam dentro de um quadro, como os do EventSystem.
    void Evento(Action acao)
    {
        if (!Terminou) Engine.Frame(acao);
    }

    // Como o EventSystem: o primeiro objeto, subindo a hierarquia, que trata o evento.
    static void Enviar<T>(GameObject alvo, Action<T> acao)
    {
        // Walks from the target through its parents. At the first object with at least one T
        // component, every T on it gets the action and the walk stops. If no ancestor has a T,
        // nothing is called.
        for (Transform t = alvo.transform; t != null; t = t.parent)
        {
            var tratadores = t.gameObject.GetComponents<T>();
            if (tratadores.Length == 0) continue;
            foreach (var h in tratadores) acao(h);
            return;
        }
    }

    T Exigir<T>(string caminho)
    {
        var c = Achar(caminho).GetComponent<T>();
        // Achar already throws for an unknown path; this adds a separate error for an object that
        // exists but has no T.
        if (c == null) throw new ArgumentException($"{caminho} nao tem {typeof(T).Name}");
        return c;
    }

    // Caminho de nomes na hierarquia; um numero escolhe o filho pelo indice.
    public GameObject Achar(string caminho)
    {
        // The first name must match a root object of the active scene. Each later segment is a
        // child name, or an index when it parses as an integer: Canvas/Hotbar/0 is Hotbar's first
        // child. A child whose name is a number can therefore only be reached by index.
        string[] nomes = caminho.Split('/');
        Transform t = SceneManager.GetActiveScene().GetRootGameObjects()
            .Select(o => o.transform).FirstOrDefault(o => o.name == nomes[0]);
        foreach (string nome in nomes.Skip(1))
        {
            // After a segment misses, the remaining segments are skipped and the null reaches the
            // exception below. An index past childCount also gives null rather than throwing.
            if (t == null) break;
            if (int.TryParse(nome, out int i)) t = i < t.childCount ? t.GetChild(i) : null;
            else t = Enumerable.Range(0, t.childCount).Select(t.GetChild).FirstOrDefault(c => c.name == nome);
        }
        if (t == null) throw new ArgumentException("nao achei " + caminho);
        return t.gameObject;
    }

    // Cada texto ativo (Text, TMP, campo de entrada) com o seu caminho, e a linha do jogador.
    public string Tela()
    {
        var s = new StringBuilder();
        // Roots are taken in scene order and each subtree depth first, so the listing follows the
        // hierarchy.
        foreach (var raiz in SceneManager.GetActiveScene().GetRootGameObjects()) Textos(raiz.transform, raiz.name, s);
        var player = Player.player;
        // The player line is added only when a Player exists. An empty hand shows "nada", and the
        // heading is the yaw rounded to whole degrees.
        if (player)
        {
            var item = player.itemNaMao ? player.itemNaMao.itemName : "nada";
            s.Append($"Player em {player.transform.position} virado para {player.transform.eulerAngles.y:F0} graus, na mao: {item}");
        }
        return s.ToString();
    }

    static void Textos(Transform t, string caminho, StringBuilder s)
    {
        // This tests activeSelf and stops the recursion, so an inactive object hides itself and
        // its whole subtree.
        if (!t.gameObject.activeSelf) return;
        foreach (var c in t.gameObject.GetComponents<Component>())
        {
            // Only Text, TMP_Text and TMP_InputField contribute. Null or empty strings are
            // skipped, and an object with several text components gets one line for each.
            string texto = c is Text tx ? tx.text : c is TMP_Text tmp ? tmp.text : c is TMP_InputField f ? f.text : null;
            if (!string.IsNullOrEmpty(texto)) s.AppendLine($"{caminho}: {texto}");
        }
        for (int i = 0; i < t.childCount; i++) Textos(t.GetChild(i), caminho + "/" + t.GetChild(i).name, s);
    }

    // Como o inspetor do motor: estado, posicao, rotacao e os campos serializados de cada componente.
    public static string Inspecionar(GameObject go)
    {
        var s = new StringBuilder();
        s.AppendLine($"{go.name} activeSelf={go.activeSelf} activeInHierarchy={go.activeInHierarchy} tag={go.tag} layer={go.layer}");
        s.AppendLine($"  position={go.transform.position} eulerAngles={go.transform.eulerAngles} localScale={go.transform.localScale} children={go.transform.childCount}");
        // Transform is skipped because position, rotation and scale are already printed on the
        // line above.
        foreach (var c in go.GetComponents<Component>().Where(c => !(c is Transform)))
        {
            s.Append("  " + c.GetType().Name + ":");
            // Goes up from the concrete type and stops at Component or Object, which keeps the
            // engine's base fields out. DeclaredOnly keeps each inherited field from being listed
            // again at every level.
            for (Type tipo = c.GetType(); tipo != typeof(Component) && tipo != typeof(UnityEngine.Object); tipo = tipo.BaseType)
                foreach (var f in tipo.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                        s.Append($" {Nome(f.Name)}={Valor(f.GetValue(c))}");
            s.AppendLine();
        }
        return s.ToString().TrimEnd();
    }

    /// <summary>
    /// Strips an m_ prefix and lowercases the next letter, so m_Speed becomes speed; other names
    /// pass through unchanged.
    /// </summary>
    static string Nome(string campo) => campo.StartsWith("m_") ? char.ToLower(campo[2]) + campo.Substring(3) : campo;

    static string Valor(object v)
    {
        switch (v)
        {
            case null: return "null";
            // This case must come before the Object case, since a Material is an Object. A live
            // material prints as name(key=value, ...), colour properties first and then floats. A
            // destroyed one fails the test and falls through to the next case.
            case Material m when m: return $"{m.name}({string.Join(", ", m.colorProperties.Select(p => $"{p.Key}={p.Value}").Concat(m.floatProperties.Select(p => $"{p.Key}={p.Value}")))})";
            // A destroyed engine object compares false here and prints as null.
            case UnityEngine.Object o: return o ? o.name : "null";
            case string str: return "\"" + str + "\"";
            // At most three decimals: 1.23456 prints as 1.235 and 2 prints as 2.
            case float f: return f.ToString("0.###");
            // Lists and arrays are printed by formatting each element recursively.
            case IList lista: return "[" + string.Join(", ", lista.Cast<object>().Select(Valor)) + "]";
            default: return v.ToString();
        }
    }
}
