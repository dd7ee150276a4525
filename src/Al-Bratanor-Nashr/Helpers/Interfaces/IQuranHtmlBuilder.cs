/*
 * Turns Quran data into copy models and HTML. It builds HTML from a QuranCopyViewModel under given
 * settings, cleans an HtmlAgilityPack node, and creates models from word ids, a sura aya range, a
 * thomn number or Aya records.
 */
using System.Collections.Generic;
using HtmlAgilityPack;
using Al_Bratanor_Nashr.Data.Models;
using Al_Bratanor_Nashr.ViewModels;

namespace Al_Bratanor_Nashr.Helpers.Interfaces
{
    public interface IQuranHtmlBuilder
    {
        string Build(QuranCopyViewModel quranCopyViewModel, SettingsViewModel settings);
        void Clean(HtmlNode html, SettingsViewModel settings);
        QuranCopyViewModel ParseByWord(List<long> quranWordIds);
        QuranCopyViewModel GetSuraRange(long SuraId, long StartAya, long EndAya);
        QuranCopyViewModel GetThomn(long ThomnNumber);
        QuranCopyViewModel ParseByAya(List<Aya> ayas);
    }
}
