using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Forja : MonoBehaviour
{
    public bool clicou;
    private float timerSlider;
    public bool acendeuForja;
    public bool contemCombustivel;
    public float timerTemp;
    public GameObject GOInterfaceForja;

    [Header("GO de combustivel")]
    public Image imagemCombustivel;
    public TextMeshProUGUI textQtdCombustivel;
    public Image imageFillCombustivel;
    public bool acabouCombustivelEmUso;
    public float comsumoCombustivel;
    public Transform ParentCombustivelAQueimar;
    public Item itemCombustivel;
    public int capacidadeEnergeticaCombustivel;
    public int capacidadeAquecimentoCombustivel;
    public GameObject GOLocalcombustivel;
    public GameObject GOLocalMinerio;

    [Header("GO de item a refinar")]
    public Image imagemItemARefinar;   
    public Image imageRefinamentoFillItem;
    public float timerRefinar;
    public int tempo_p_Refinar;

    [Header("GO de temperatura")]
    public Image imagemFundoTemperatura;
    public Image imagemFillTemperatura;
    public TextMeshProUGUI textQtdTemperatura;
    public int temperaturaAtual;
    public int limiteTemperaturaForja;

    [Header("GO de assoprador")]
    public Button btnAssoprador;
    public float timerAssoprador;
    public float intervaloClickAssoprador;
    public bool clicouAssoprador;

    [Header("GO de slider")]
    public Slider slider;

    [Header("Audios")]
    public AudioSource audioRaspandoPedras;
    public AudioSource audioAcendendoForja;
    public AudioSource audioFogoAcessoLoop;
    public AudioSource audioApagandoFogo;
    public AudioSource audioSoprandoFole;

    void Start()
    {
        timerTemp = 0;
        GOLocalcombustivel.SetActive(false);
        GOLocalMinerio.SetActive(false);
    }
    void Update()
    {
        InteracaoSliderFaisca();
        MarcadorDeCombustivel();
        QueimarCombustivel();
        ElevarOuDescerTemperatura();
        AssopradorFole();
        RefinandoMetais();
        AudioController.audioController.
            CalculaNivelSom_DistanciaPlayer(transform, audioFogoAcessoLoop, 3, 0.3f);
        AudioController.audioController.
            CalculaNivelSom_DistanciaPlayer(transform, audioApagandoFogo, 3, 1f);
    }

    void RefinandoMetais() {
        //Verifica se existe cobre bruto no invenrario
        if (GetComponent<Estrutura>().VerificaSeContemRecursoEstrutura(GameController.Recurso.CobreBruto, out int ? quantidadeCobreBruto)) {
            if (quantidadeCobreBruto == null || quantidadeCobreBruto < 0 || quantidadeCobreBruto > GetComponent<Estrutura>().listaItens.Count)
                return;
            else {
                if (temperaturaAtual >= 450) {
                    tempo_p_Refinar = 5;
                    timerRefinar += Time.deltaTime;
                    imagemItemARefinar.sprite = GetComponent<Estrutura>().listaItens[quantidadeCobreBruto.Value].sprite;
                    if (timerRefinar >= tempo_p_Refinar) {
                        timerRefinar = 0;
                        //instancia 1 cobre refinado
                        GameObject cobreRefinado = Instantiate(GameController.gameController.GOItemCobreRefinado);
                        //adiciona 1 cobre refinado no inventario da forja
                        GetComponent<Estrutura>().AdicionarItemInventarioEstrutura(cobreRefinado.GetComponent<Item>(), 1);
                        //remove 1 unidade de cobre bruto
                        GetComponent<Estrutura>().SubtraiRecursosEstrutura(GetComponent<Estrutura>().listaItens[quantidadeCobreBruto.Value], 1);
                    }
                    //Atualiza a imagem na progress bar de refinamento
                    imagemItemARefinar.sprite = GetComponent<Estrutura>().listaItens[quantidadeCobreBruto.Value].sprite;
                    //Atualizando a progress bar que mostra o processo de ferramento do metal
                    imageRefinamentoFillItem.fillAmount = timerRefinar / tempo_p_Refinar;
                    //Adiciona a imagem do item refinando na tela
                    imagemItemARefinar.color = new Color(1, 1, 1, 1);
                    //Liga progress bar de refiammento
                    imageRefinamentoFillItem.transform.parent.gameObject.SetActive(true);
                } else {
                    RemoveIconesEProgressBarItemARefinar();
                }
            }
        } else if (GetComponent<Estrutura>().VerificaSeContemRecursoEstrutura(GameController.Recurso.MetalBruto, out int ? quantidadeFerroBruto)) {
            if (quantidadeFerroBruto == null || quantidadeFerroBruto < 0 || quantidadeFerroBruto > GetComponent<Estrutura>().listaItens.Count)
                return;
            else {
                if (temperaturaAtual >= 600) {
                    tempo_p_Refinar = 7;
                    timerRefinar += Time.deltaTime;
                    if (timerRefinar >= tempo_p_Refinar) {
                        timerRefinar = 0;
                        //instancia 1 metal refinado
                        GameObject metalRefinado = Instantiate(GameController.gameController.GOItemMetalRefinado);
                        //adiciona 1 metal refinado no inventario da forja
                        GetComponent<Estrutura>().AdicionarItemInventarioEstrutura(metalRefinado.GetComponent<Item>(), 1);
                        //remove 1 unidade de metal bruto
                        GetComponent<Estrutura>().SubtraiRecursosEstrutura(GetComponent<Estrutura>().listaItens[quantidadeFerroBruto.Value], 1);
                    }
                    //Atualiza a imagem na progress bar de refinamento
                    imagemItemARefinar.sprite = GetComponent<Estrutura>().listaItens[quantidadeFerroBruto.Value].sprite;
                    //Atualizando a progress bar que mostra o processo de ferramento do metal
                    imageRefinamentoFillItem.fillAmount = timerRefinar / tempo_p_Refinar;
                    //Adiciona a imagem do item refinando na tela
                    imagemItemARefinar.color = new Color(1, 1, 1, 1);
                    //Liga progress bar de refiammento
                    imageRefinamentoFillItem.transform.parent.gameObject.SetActive(true);
                }else {
                    RemoveIconesEProgressBarItemARefinar();
                }
            }
        } else {
            RemoveIconesEProgressBarItemARefinar();
        }
    }

    void AssopradorFole()
    {
        if (acendeuForja && temperaturaAtual > 0) {

            if (clicouAssoprador) { //se clicou no assoprador
                if (timerAssoprador == 0) {
                    temperaturaAtual += 20;
                } 

                if (audioSoprandoFole.isPlaying == false) {
                    audioSoprandoFole.Play();
                }

                btnAssoprador.interactable = false;
                timerAssoprador += Time.deltaTime;
                btnAssoprador.image.fillAmount = timerAssoprador / intervaloClickAssoprador;

                if (timerAssoprador >= intervaloClickAssoprador) {
                    btnAssoprador.interactable = true;
                    clicouAssoprador = false;
                    timerAssoprador = 0;
                    btnAssoprador.image.fillAmount = 1;
                }
            }
        } else {
            clicouAssoprador = false;
            // forja apagada: o fole volta ao inicio para a proxima vez
            timerAssoprador = 0;
            btnAssoprador.interactable = true;
            btnAssoprador.image.fillAmount = 1;
        }
    }
    
    void InteracaoSliderFaisca()
    {
        //Se o player está clicando e segurando a barra
        if (clicou) {
            timerSlider += Time.deltaTime;
        } else {
            if (slider.value > 0) {
                slider.interactable = false;
                slider.value -= 0.05f;
            } else {
                slider.interactable = true;
            }
        }
    }


    //Adiciona no slot de combustivel o icone do combustivel caso exista algum no inventario
    void MarcadorDeCombustivel() {
        //verificando se há estrutura no inventario, caso tenha ele marca um combustivel na grid da gui e consome
        if (GetComponent<Estrutura>().VerificaContemCombustivelInventarioEstrutura(out int posItem)) {
            if (acendeuForja) { //Verificar se há algum combustivel partindo da forja ligado
                if (itemCombustivel == null) {
                    GameObject GOcombustivel = Instantiate(GameController.gameController.GOItemMadeira, ParentCombustivelAQueimar);
                    itemCombustivel = GOcombustivel.GetComponent<Item>();

                    if (itemCombustivel.GetComponent<Recurso>().tipoRecurso == GameController.Recurso.Madeira) {
                        //removerUm item do inventario
                        GetComponent<Estrutura>().SubtraiRecursosEstrutura(GetComponent<Estrutura>().listaItens[posItem], 1);
                        capacidadeEnergeticaCombustivel = 7;
                        capacidadeAquecimentoCombustivel = 3; 
                        comsumoCombustivel = capacidadeEnergeticaCombustivel;
                    }
                    //Adiciona a imagem do combustivel no icone de combustivel da GUI
                    imagemCombustivel.sprite = itemCombustivel.sprite;
                    textQtdCombustivel.text = itemCombustivel.quantidade.ToString();
                    imagemCombustivel.color = new Color(1, 1, 1, 1); //Para tirar a caixa preta vazia que aparece
                    imageFillCombustivel.transform.parent.gameObject.SetActive(true); //Ativando para que apareça o progress bar de consumo do combustivel
                }
            } 
        } else {
            contemCombustivel = false;
            if (itemCombustivel == null) { //caso nao tenha item combustivel no inventario da forja
                RemoveIconeEProgressBarCombustivel();
            }
        }
    }

    //Queima CONSUMINDO parte do tempo energetico combustivel de cada vez que esta funcao é chamada, caso tenha algum combustivel no slot
    void QueimarCombustivel()
    {
        if (acendeuForja &&  itemCombustivel != null) {
            if (comsumoCombustivel >= 0) {
                comsumoCombustivel -= Time.deltaTime;
            }
            if (comsumoCombustivel <= 0) {
                comsumoCombustivel = 0;
                //Destruir itemCombustivel e setar o scriptable para null
                Destroy(itemCombustivel.gameObject);
                itemCombustivel = null;
            }
            imageFillCombustivel.fillAmount = comsumoCombustivel  / capacidadeEnergeticaCombustivel;
        }
    }

    //Eleva ou abaixa a temperatura com base em qual item está dentro do itemCombustivel
    void ElevarOuDescerTemperatura() {
        if (acendeuForja && itemCombustivel != null) {
            
            timerTemp += Time.deltaTime;
            GOLocalcombustivel.SetActive(true);
            GOLocalMinerio.SetActive(true);

            if (timerTemp >= 1) {
                timerTemp = 0;
                //Aquecendo
                if((itemCombustivel.GetComponent<Recurso>().tipoRecurso == GameController.Recurso.Madeira
                    || itemCombustivel.GetComponent<Recurso>().tipoRecurso == GameController.Recurso.Nenhum) 
                    && temperaturaAtual < limiteTemperaturaForja) {
                    temperaturaAtual += capacidadeAquecimentoCombustivel;
                    if (temperaturaAtual > limiteTemperaturaForja) {
                        temperaturaAtual = limiteTemperaturaForja;
                    }
                }
            }

        } else {
            
            if (temperaturaAtual == 0) {
                return;
            }
            timerTemp += Time.deltaTime;
            if (timerTemp >= 1) {
                timerTemp = 0;

                if (temperaturaAtual > 0) {
                    if(audioFogoAcessoLoop.isPlaying) {
                        audioFogoAcessoLoop.Stop();
                        audioApagandoFogo.Play();
                    }
                    
                    temperaturaAtual -= 6;
                    acendeuForja = false;
                    GOLocalcombustivel.SetActive(false);
                    GOLocalMinerio.SetActive(false);

                } else {
                    temperaturaAtual =  0;
                }
            }
        }

        if (temperaturaAtual > limiteTemperaturaForja) {
            temperaturaAtual = limiteTemperaturaForja;
        }

        textQtdTemperatura.text = temperaturaAtual.ToString() + "º";
        imagemFillTemperatura.fillAmount = (float)temperaturaAtual / limiteTemperaturaForja;
    }

    #region Callback de botoes
    public void MouseClickAssoprador()
    {
        if (temperaturaAtual >= limiteTemperaturaForja) {
            return;
        }

        clicouAssoprador = true;
    }
   
    #endregion
    
    #region Removedor de icones e progress bars
    void RemoveIconeEProgressBarCombustivel() {
        imagemCombustivel.sprite = null;
        textQtdCombustivel.text = null;
        imageFillCombustivel.fillAmount = 0;
        imagemCombustivel.color = new Color(0, 0, 0, 0.75f);
        imageFillCombustivel.transform.parent.gameObject.SetActive(false); //Desligando para que some o progress bar de consumo do combustivel
    }
    void RemoveIconesEProgressBarItemARefinar() {
        imagemItemARefinar.sprite = null;
        imageRefinamentoFillItem.fillAmount = 0;
        imagemItemARefinar.color = new Color(0, 0, 0, 0.75f);
        imageRefinamentoFillItem.transform.parent.gameObject.SetActive(false);

    }
    #endregion

    #region Audios
    public void SliderValuechanged() {
        if(clicou && (slider.value >= 0.4f && slider.value <= 0.6f)) {
            if (audioRaspandoPedras.isPlaying == false) 
                audioRaspandoPedras.Play();
        }
    }
    public void OnPointerDown() {
        clicou = true;
    }

    public void OnPointerUp() {
        if (timerSlider <= 0.3f && slider.value > 0.9f) {
            if (!GetComponent<Estrutura>().VerificaContemCombustivelInventarioEstrutura(out _) && itemCombustivel == null) {
                GameController.gameController.EnviarMensagemEvento("Forja sem combustivel", Color.gray);
                timerSlider = 0;
                clicou = false;
                return;
            }
            acendeuForja = true;
            //Se ainda não está tocando o fogo crepitando, toca som de acender fogo e o fogo crepitando
            if (audioFogoAcessoLoop.isPlaying == false) {
                audioAcendendoForja.Play();
                audioFogoAcessoLoop.Play();
            }
        }
        timerSlider = 0;
        clicou = false;
    }
    #endregion
    private void OnDrawGizmosSelected() {
        Gizmos.color = Color.white;
        Gizmos.DrawWireSphere(this.transform.position, 3);
    }
}
