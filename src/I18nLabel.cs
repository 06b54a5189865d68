/*
 * Returns LanguageModel text for a type and detail ID, with the language code from
 * SelectedLanguageType, which is fixed at 1.
 */
using UnityEngine;

public static class I18nLabel
{
    public static int SelectedLanguageType()
    {
        // 一旦、日本語
        int city_type = 1;
        return city_type;
    }

    public static string Text(string _type_id, string _detail_id)
    {
        int lang = SelectedLanguageType();
        string text;
        LanguageModel language = new LanguageModel();
        text = language.GetText(_type_id, _detail_id, lang);
        return text;
    }
}
