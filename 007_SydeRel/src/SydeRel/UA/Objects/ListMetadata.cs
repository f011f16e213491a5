/*
 * Collects the list symbols seen on each page for one list, and combines several such lists into
 * SimpleJSON output. Symbols maps a page number to that page's symbols. GetMergedListingSymbols
 * walks the listings from last to first and builds one page-sorted array from them.
 * ProcessCrossingLists turns the pages where lists run on to a later page into page-break and
 * one-line-down indices.
 */
using ma;
using SimpleJSON;
using System.Collections.Generic;
using System.Linq;
using System;

namespace SydeRel.UA.Objects
{
    public class ListMetadata
    {
        public Dictionary<int, List<string>> Symbols = new Dictionary<int, List<string>>();

        public bool EmptyEntries()
        {
            return !Symbols.Any();
        }

        /// <summary>
        /// A new symbol goes to the front of its page's list. For example, AddEntry(3, "a")
        /// followed by AddEntry(3, "b") leaves page 3 as [b, a].
        /// </summary>
        public void AddEntry(int Page, string Symbol)
        {
            List<string> Forward;
            if (Symbols.TryGetValue(Page, out Forward))
            {
                Forward.Insert(0, Symbol);
            }
            else
            {
                Symbols.Add(Page, new List<string>() { Symbol });
            }
        }

        /// <summary>
        /// True only when symbols were recorded on two or more distinct pages.
        /// </summary>
        public bool SpanPages()
        {
            return this.Symbols.Keys.Count > 1;
        }

        /// <summary>
        /// Pairs come out in the dictionary's key order, not sorted by page, and each tuple holds
        /// the stored list itself.
        /// </summary>
        public IEnumerable<Tuple<int, List<string>>> GetSymbols()
        {
            foreach (int Page in this.Symbols.Keys)
            {
                yield return Tuple.Create(Page, this.Symbols[Page]);
            }
        }

        /// <summary>
        /// Listings are visited from last to first. The first listing to reach a page starts that
        /// page's entry, and later listings append to it. For a page shared by listings [A, B], the
        /// result therefore holds B's symbols followed by A's. Pages are emitted in ascending
        /// order, each as an object holding the page number and an array of its symbols.
        /// </summary>
        public static JSONArray GetMergedListingSymbols(List<ListMetadata> Listings)
        {
            Dictionary<int, List<string>> NewSymbols = new Dictionary<int, List<string>>();

            foreach (ListMetadata Listing in Listings.AsEnumerable().Reverse()) // The first entry is the anchor.
            {
                foreach (Tuple<int, List<string>> Symbol in Listing.GetSymbols())
                {
                    if (NewSymbols.ContainsKey(Symbol.Item1))
                    {
                        foreach (string Entry in Symbol.Item2)
                        {
                            NewSymbols[Symbol.Item1].Add(Entry);
                        }
                    }
                    else
                    {
                        NewSymbols.Add(Symbol.Item1, new List<string>(Symbol.Item2));
                    }
                }
            }
            
            JSONArray SymbolArray = new JSONArray();
            foreach (int Page in NewSymbols.Keys.OrderBy((P)=>P))
            {
                JSONObject Entries = new JSONObject();
                Entries.Add(Constant_Strings.PAGE, Page);
                JSONArray Array = new JSONArray();
                foreach(string Entry in NewSymbols[Page])
                {
                    Array.Add(Entry);
                }
                Entries.Add(Constant_Strings.SYMBOLS, Array);
                SymbolArray.Add(Entries);
            }
            return SymbolArray;
        }

        /// <summary>
        /// Every page of a listing except its last counts as a break and is recorded as page minus
        /// one. For example, symbols on pages 2, 3 and 5 give breaks 1 and 2. The result is null
        /// when no listing has symbols on more than one page.
        /// </summary>
        public static JSONObject ProcessCrossingLists(List<ListMetadata> Listings, List<List<int>> CrossingParagraphs)
        {
            List<int> PageBreaks = new List<int>();
            List<int> OneLineDown = new List<int>();
            foreach (ListMetadata Listing in Listings)
            {
                IOrderedEnumerable<int> Pages = Listing.Symbols.Keys.AsEnumerable().OrderBy((K) => K);
                int Count = Pages.Count();

                var Remove = new List<List<int>>();
                // A crossing group matches when all of its pages are among the listing's pages.
                // Each of the group's pages except its last is then recorded, minus one, as
                // one-line-down. For example, listing pages {2, 3, 4} with group [3, 4] add 2. A
                // matched group is removed from the caller's CrossingParagraphs after the loop, so
                // later listings cannot match it again.
                if (CrossingParagraphs != null)
                {
                    foreach (List<int> Crossings in CrossingParagraphs)
                    {
                        if (Pages.Intersect(Crossings).Count() == Crossings.Count)
                        {
                            foreach (int PageEntry in Crossings.Take(Crossings.Count() - 1))
                            {
                                OneLineDown.Add(PageEntry - 1);
                            }
                            Remove.Add(Crossings);
                        }
                    }
                    foreach (List<int> RemoveEntry in Remove)
                    {
                        CrossingParagraphs.Remove(RemoveEntry);
                    }
                }

                    foreach (int Page in Pages.Take(Count - 1))
                {
                    PageBreaks.Add(Page - 1);
                }
            }

            if (PageBreaks.Count == 0) return null;

            JSONObject RenderingObject = new JSONObject();
            if (PageBreaks.Count > 0)
            {
                // Both outputs are sorted ascending. Duplicate values coming from different
                // listings are kept, and one-line-down is only added when at least one group
                // matched.
                PageBreaks.Sort();
                JSONArray PageArray = new JSONArray();
                foreach (int Page in PageBreaks)
                {
                    PageArray.Add(Page);
                }
                RenderingObject.Add(Constant_FileNames.TOCBREAKS, PageArray);
                if (OneLineDown.Count > 0)
                {
                    OneLineDown.Sort();
                    JSONArray LineArray = new JSONArray();
                    foreach (int Page in OneLineDown)
                    {
                        LineArray.Add(Page);
                    }
                    RenderingObject.Add(Constant_FileNames.TABLE_ONE_LINE_FOOTER, LineArray);
                }
            }

            return RenderingObject;
        }
    }
}
