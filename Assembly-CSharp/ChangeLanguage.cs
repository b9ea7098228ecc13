/*
 * Keeps a language picker in step with the saved language setting. Each of the seven language
 * methods does four things in order. It switches SmartLocalization's LanguageManager to one
 * culture code. It paints that language's label with SelectColor and the other six white. It
 * disables that language's button and enables the rest. Finally it stores the language index in
 * JetpackXmlManager and writes the save file. OnEnable reads the stored index and replays the
 * matching method, so the panel opens showing the saved choice. The index table is 0 "en", 1
 * "ar-SA", 2 "fr", 3 "es", 4 "zh-CN", 5 "pt", 6 "ru", and it must agree between OnEnable and every
 * method.
 */
using System;
using SmartLocalization;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;

[Serializable]
public class ChangeLanguage : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Every language method sets its own button's interactable to false and the other six to true,
    /// so after any call exactly one button is disabled; an unassigned reference throws
    /// NullReferenceException partway through, after the language has already changed.
    /// </summary>
    public UnityEngine.UI.Button ArabicButton;
    public UnityEngine.UI.Button EnglishButton;
    public UnityEngine.UI.Button FrenshButton;
    public UnityEngine.UI.Button SpanichButton;
    public UnityEngine.UI.Button ChineseButton;
    public UnityEngine.UI.Button PortugueseButton;
    public UnityEngine.UI.Button RussianButton;
    /// <summary>
    /// Any label colours set in the editor are overwritten the first time OnEnable finds a stored
    /// index of 0 to 6.
    /// </summary>
    public TMPro.TMP_Text ArabicText;
    public TMPro.TMP_Text EnglishText;
    public TMPro.TMP_Text FrenshText;
    public TMPro.TMP_Text SpanichText;
    public TMPro.TMP_Text PortugueseText;
    public TMPro.TMP_Text ChineseText;
    public TMPro.TMP_Text RussianText;
    /// <summary>
    /// Highlight for the selected label only; the unselected labels always get Color.white, not a
    /// configurable colour.
    /// </summary>
    public UnityEngine.Color SelectColor;
    /// <summary>
    /// The language index is read from and written to JetpackDB directly, so JetpackDB must already
    /// hold the loaded settings when OnEnable runs.
    /// </summary>
    public JetpackXmlManager JetpackXmlManager;
    
    /// <summary>
    /// The checks are separate ifs, not else-ifs, yet only one can fire: each method writes back
    /// the same index it was chosen for. For example, a stored 3 calls Spanish, which stores 3
    /// again, and the later checks for 4 to 6 fail. A value outside 0 to 6 matches nothing, leaving
    /// the language, labels and buttons untouched. Because every method ends with Save, each enable
    /// of this component rewrites the save file.
    /// </summary>
    public void OnEnable()
    {
        # region Initialization
        if(JetpackXmlManager.JetpackDB.Settings.Language == 0){English();}
        if(JetpackXmlManager.JetpackDB.Settings.Language == 1){Arabic();}
        if(JetpackXmlManager.JetpackDB.Settings.Language == 2){Frensh();}
        if(JetpackXmlManager.JetpackDB.Settings.Language == 3){Spanish();}
        if(JetpackXmlManager.JetpackDB.Settings.Language == 4){Chinese();}
        if(JetpackXmlManager.JetpackDB.Settings.Language == 5){Portuguese();}
        if(JetpackXmlManager.JetpackDB.Settings.Language == 6){Russian();}
        # endregion
    }
    
    public void English()
    {
        // The culture code is passed to the LanguageManager as is, so it must name a language the
        // LanguageManager has; the code here and the index stored below form one pair.
        LanguageManager.Instance.ChangeLanguage("en");
        ArabicText.color = UnityEngine.Color.white; 
        EnglishText.color = SelectColor; 
        FrenshText.color = UnityEngine.Color.white; 
        SpanichText.color = UnityEngine.Color.white; 
        ChineseText.color = UnityEngine.Color.white; 
        PortugueseText.color = UnityEngine.Color.white; 
        RussianText.color = UnityEngine.Color.white; 
        
        ArabicButton.interactable = true; 
        EnglishButton.interactable = false; 
        FrenshButton.interactable = true; 
        PortugueseButton.interactable = true; 
        SpanichButton.interactable = true; 
        ChineseButton.interactable = true; 
        RussianButton.interactable = true; 
        
        // The index is saved straight away, so the choice is what OnEnable restores after a
        // restart.
        JetpackXmlManager.JetpackDB.Settings.Language = 0; 
        JetpackXmlManager.Save(); 
    }
    
    public void Arabic()
    {
        // Arabic and Chinese use region-qualified codes ("ar-SA", "zh-CN"), while the other
        // languages use plain two-letter codes.
        LanguageManager.Instance.ChangeLanguage("ar-SA");
        ArabicText.color = SelectColor; 
        EnglishText.color = UnityEngine.Color.white; 
        FrenshText.color = UnityEngine.Color.white; 
        SpanichText.color = UnityEngine.Color.white; 
        ChineseText.color = UnityEngine.Color.white; 
        PortugueseText.color = UnityEngine.Color.white;
        RussianText.color = UnityEngine.Color.white; 
        
        ArabicButton.interactable = false; 
        EnglishButton.interactable = true; 
        FrenshButton.interactable = true; 
        PortugueseButton.interactable = true;
        SpanichButton.interactable = true; 
        ChineseButton.interactable = true; 
        RussianButton.interactable = true; 
        
        // Index 1 must stay paired with the Language == 1 branch in OnEnable.
        JetpackXmlManager.JetpackDB.Settings.Language = 1; 
        JetpackXmlManager.Save(); 
    }
    
    public void Frensh()
    {
        LanguageManager.Instance.ChangeLanguage("fr");
        ArabicText.color = UnityEngine.Color.white; 
        EnglishText.color = UnityEngine.Color.white; 
        FrenshText.color = SelectColor; 
        SpanichText.color = UnityEngine.Color.white; 
        ChineseText.color = UnityEngine.Color.white; 
        PortugueseText.color = UnityEngine.Color.white; 
        RussianText.color = UnityEngine.Color.white; 
        
        ArabicButton.interactable = true; 
        EnglishButton.interactable = true; 
        FrenshButton.interactable = false; 
        PortugueseButton.interactable = true; 
        SpanichButton.interactable = true; 
        ChineseButton.interactable = true; 
        RussianButton.interactable = true; 
        
        // Index 2 pairs with the branch that calls Frensh.
        JetpackXmlManager.JetpackDB.Settings.Language = 2; 
        JetpackXmlManager.Save(); 
    }
    
    public void Spanish()
    {
        LanguageManager.Instance.ChangeLanguage("es");
        ArabicText.color = UnityEngine.Color.white; 
        EnglishText.color = UnityEngine.Color.white; 
        FrenshText.color = UnityEngine.Color.white; 
        SpanichText.color = SelectColor; 
        ChineseText.color = UnityEngine.Color.white; 
        PortugueseText.color = UnityEngine.Color.white; 
        RussianText.color = UnityEngine.Color.white; 
        
        ArabicButton.interactable = true; 
        EnglishButton.interactable = true; 
        FrenshButton.interactable = true; 
        PortugueseButton.interactable = true; 
        SpanichButton.interactable = false; 
        ChineseButton.interactable = true; 
        RussianButton.interactable = true; 
        
        JetpackXmlManager.JetpackDB.Settings.Language = 3; 
        JetpackXmlManager.Save(); 
    }
    
    public void Chinese()
    {
        LanguageManager.Instance.ChangeLanguage("zh-CN");
        ArabicText.color = UnityEngine.Color.white; 
        EnglishText.color = UnityEngine.Color.white; 
        FrenshText.color = UnityEngine.Color.white; 
        SpanichText.color = UnityEngine.Color.white; 
        ChineseText.color = SelectColor; 
        PortugueseText.color = UnityEngine.Color.white; 
        RussianText.color = UnityEngine.Color.white; 
        
        ArabicButton.interactable = true; 
        EnglishButton.interactable = true; 
        FrenshButton.interactable = true; 
        PortugueseButton.interactable = true; 
        SpanichButton.interactable = true; 
        ChineseButton.interactable = false; 
        RussianButton.interactable = true; 
        
        // Index 4 pairs with the Chinese branch; Portuguese and Russian follow as 5 and 6.
        JetpackXmlManager.JetpackDB.Settings.Language = 4; 
        JetpackXmlManager.Save(); 
    }
    
    public void Portuguese()
    {
        LanguageManager.Instance.ChangeLanguage("pt");
        ArabicText.color = UnityEngine.Color.white; 
        EnglishText.color = UnityEngine.Color.white; 
        FrenshText.color = UnityEngine.Color.white; 
        SpanichText.color = UnityEngine.Color.white; 
        ChineseText.color = UnityEngine.Color.white; 
        PortugueseText.color = SelectColor; 
        RussianText.color = UnityEngine.Color.white; 
        
        ArabicButton.interactable = true; 
        EnglishButton.interactable = true; 
        FrenshButton.interactable = true; 
        PortugueseButton.interactable = false; 
        SpanichButton.interactable = true; 
        ChineseButton.interactable = true; 
        RussianButton.interactable = true; 
        
        JetpackXmlManager.JetpackDB.Settings.Language = 5; 
        JetpackXmlManager.Save(); 
    }
    
    public void Russian()
    {
        LanguageManager.Instance.ChangeLanguage("ru");
        ArabicText.color = UnityEngine.Color.white; 
        EnglishText.color = UnityEngine.Color.white; 
        FrenshText.color = UnityEngine.Color.white; 
        SpanichText.color = UnityEngine.Color.white; 
        ChineseText.color = UnityEngine.Color.white; 
        PortugueseText.color = UnityEngine.Color.white; 
        RussianText.color = SelectColor; 
        
        ArabicButton.interactable = true; 
        EnglishButton.interactable = true; 
        FrenshButton.interactable = true; 
        PortugueseButton.interactable = true; 
        SpanichButton.interactable = true; 
        ChineseButton.interactable = true; 
        RussianButton.interactable = false; 
        
        JetpackXmlManager.JetpackDB.Settings.Language = 6; 
        JetpackXmlManager.Save(); 
    }
}
