/*
 * Looks up the popup's seven reward panels by fixed child paths. Each panel is an Image with its
 * button or buttons beneath it, plus one shared count text and a close button. showType in the
 * logic subclass turns on the panel for the requested type. Each Find path must match the prefab
 * hierarchy, since GetComponent on a missing node throws.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Popup : UIBase
{
    protected Image m_lanke;
    protected Button m_lanke_btn;
    protected Image m_zhibo;
    protected Button m_zhibo_btn;
    protected Image m_zizhu;
    protected Button m_zizhu_btn;
    protected Image m_caishen;
    protected Button m_caishen_btn;
    protected Image m_shouyi;
    protected Button m_shouyi_btn;
    protected Image m_batai;
    protected Button m_batai_double;
    protected Button m_batai_get;
    protected Image m_liwu;
    protected Button m_liwu_btn;
    protected Text m_txt;
    protected Button m_close;

    public override void Init()
    {
        m_lanke = transform.Find("m_lanke").GetComponent<Image>(); 
        m_lanke_btn = transform.Find("m_lanke/m_lanke_btn").GetComponent<Button>(); 
        m_zhibo = transform.Find("m_zhibo").GetComponent<Image>(); 
        m_zhibo_btn = transform.Find("m_zhibo/m_zhibo_btn").GetComponent<Button>(); 
        m_zizhu = transform.Find("m_zizhu").GetComponent<Image>(); 
        m_zizhu_btn = transform.Find("m_zizhu/m_zizhu_btn").GetComponent<Button>(); 
        m_caishen = transform.Find("m_caishen").GetComponent<Image>(); 
        m_caishen_btn = transform.Find("m_caishen/m_caishen_btn").GetComponent<Button>();

        m_shouyi = transform.Find("m_shouyi").GetComponent<Image>();
        m_shouyi_btn = transform.Find("m_shouyi/m_shouyi_btn").GetComponent<Button>();


        m_batai = transform.Find("m_batai").GetComponent<Image>();
        // The m_batai panel is the one with two buttons. One claims the profit as is, the other
        // plays an ad for the doubled amount.
        m_batai_double = transform.Find("m_batai/m_batai_double").GetComponent<Button>();
        m_batai_get = transform.Find("m_batai/m_batai_get").GetComponent<Button>();

        m_liwu = transform.Find("m_liwu").GetComponent<Image>();
        m_liwu_btn = transform.Find("m_liwu/m_liwu_btn").GetComponent<Button>();


        // m_txt sits at the root, not under a panel, so all panel types share the one
        // remaining-count text.
        m_txt = transform.Find("m_txt").GetComponent<Text>(); 
        m_close = transform.Find("m_close").GetComponent<Button>(); 
 
   
    }
}
