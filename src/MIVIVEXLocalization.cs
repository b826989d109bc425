/*
 * Holds the current language and reads strings from the MulLanguage table, where each property
 * other than ID holds one language. LoadUsingLan picks a starting language and assigns it through
 * the language property. That loads the table and language names once and broadcasts "OnLocalize",
 * after which Get reads the column of that name.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

public class MIVIVEXLocalization : MonoBehaviour
{
    static string[] mLanguages;
    static Dictionary<int, MulLanguage> mDic;

    static string mLanguage = null;
    public static string language
    {
        get { return mLanguage; }
        set
        {
            // Assigning the same language again skips the reload and the broadcast.
            if (mLanguage != value)
            {
                mLanguage = value;
                LoadAndSelect(mLanguage);
            }
        }
    }

    static void LoadAndSelect(string usingLanguage)
    {
        if (mDic == null)
        {
            mDic = CsvTable<MulLanguage>.GetTable();
            if (mLanguages == null)
            {
                LoadLanguages();
            }
        }
        mLanguage = usingLanguage;
        UIRoot.Broadcast("OnLocalize");    
    }

    public static string Get(int key)
    {
        if(mDic != null)
        {
            // The row's property is found by reflection, so the language string must match a
            // MulLanguage property name.
            MulLanguage one = mDic[key];
            string name = mLanguage;
            PropertyInfo info = one.GetType().GetProperty(name);
            string content = info.GetValue(one,null) as string;
            return content;
        }
        return null;
    }

    public static void LoadUsingLan(string startLan)
    {
        string defaultLan = string.IsNullOrEmpty(startLan) ? PlayerPrefs.GetString("Language", string.Empty) : startLan;
        if (mLanguages == null)
        {
            LoadLanguages();
        }
        // Order of choice: the argument, then the saved "Language" pref, then the first language.
        // A name that matches no language also falls back to the first, because the loop then
        // leaves index at Length.
        if (string.IsNullOrEmpty(defaultLan))
        {
            defaultLan = mLanguages[0];
        }
        else
        {
            int index = 0;
            for (int i = 0; i < mLanguages.Length; i++)
            {
                if (defaultLan == mLanguages[i])
                { break; }
                index++;
            }
            if (index >= mLanguages.Length)
            {
                defaultLan = mLanguages[0];
            }
        }
        print("默认语言是:" + defaultLan);
        language = defaultLan;
    }

    static void LoadLanguages()
    {
        Type type = typeof(MulLanguage);
        PropertyInfo[] temp = type.GetProperties();
        int len = temp.Length - 1;
        mLanguages = new string[len];
        int index = 0;
        foreach (var one in temp)
        {
            string iname = one.Name;
            if (iname != "ID")
            {
                mLanguages[index] = iname;
                index++;
            }
        }
    }
}
