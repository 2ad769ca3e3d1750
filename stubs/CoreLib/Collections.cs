// Stand-in for the host's collection operations (_VL_Collections_.Collections: Sequence, Spread and the
// IReadOnlyList default) on VL.Lib.Collections.Spread.
using System;
using System.Collections.Generic;
using System.Linq;
using VL.Lib.Collections;

namespace _VL_Collections_.Collections.Sequence
{
    public static class _Operations_
    {
        public static IEnumerable<T> CreateDefault<T>() => Enumerable.Empty<T>();
        public static void Any<T>(IEnumerable<T> Input_In, out bool Result_Out) => Result_Out = Input_In != null && Input_In.Any();
        public static void Count<T>(IEnumerable<T> Input_In, out int Count_Out) => Count_Out = Input_In?.Count() ?? 0;
        /// <summary>Lazy: the predicate (item, index) runs as the output is enumerated.</summary>
        public static void Where<T>(IEnumerable<T> Input_In, Func<T, int, bool> Predicate_In, out IEnumerable<T> Output_Out)
            => Output_Out = (Input_In ?? Enumerable.Empty<T>()).Where(Predicate_In);
        public static void Distinct<T>(IEnumerable<T> Input_In, out IEnumerable<T> Output_Out) => Output_Out = (Input_In ?? Enumerable.Empty<T>()).Distinct();
        /// <summary>Every item whose key is the largest, in input order.</summary>
        public static void MaxBy<T, TKey>(IEnumerable<T> Input_In, Func<T, TKey> Key_In, out IList<T> Output_Out)
        {
            var items = (Input_In ?? Enumerable.Empty<T>()).Select(i => (item: i, key: Key_In(i))).ToList();
            var cmp = Comparer<TKey>.Default;
            var max = items.Count == 0 ? default : items.Select(p => p.key).Max(cmp);
            Output_Out = items.Where(p => cmp.Compare(p.key, max) == 0).Select(p => p.item).ToList();
        }
        /// <summary>The first item, or the default where there is none; the input passes through.</summary>
        public static void FirstOrDefault<TSequence, T>(TSequence Input_In, T Default_In, out TSequence Output_Out, out T Result_Out) where TSequence : IEnumerable<T>
        {
            Output_Out = Input_In;
            Result_Out = Default_In;
            if (Input_In != null) foreach (var item in Input_In) { Result_Out = item; break; }
        }
    }
}

namespace _VL_Collections_.Collections.Spread
{
    public static class _Operations_
    {
        static Spread<T> Of<T>(Spread<T> s) => s ?? Spread<T>.Empty;

        public static Spread<T> CreateDefault<T>() => Spread<T>.Empty;
        /// <summary>The items of the input pins as one spread.</summary>
        public static void Cons<T>(Spread<T> Input_In, out Spread<T> Output_Out) => Output_Out = Of(Input_In);
        /// <summary>
        /// This stub passes a spread through, while the VL FromValue makes a one-item spread from a
        /// single value.
        /// </summary>
        public static void FromValue<T>(Spread<T> Input_In, out Spread<T> Output_Out) => Output_Out = Of(Input_In);
        public static void Add<T>(Spread<T> Input_In, T Item_In, out Spread<T> Output_Out) => Output_Out = Of(Input_In).AsImmutableArray().Add(Item_In).ToSpread();
        public static void AddRange<T>(Spread<T> Input_In, IEnumerable<T> Items_In, out Spread<T> Output_Out)
            => Output_Out = Of(Input_In).AsImmutableArray().AddRange(Items_In ?? Enumerable.Empty<T>()).ToSpread();
        /// <summary>Removes every item equal to the given one.</summary>
        public static void Remove<T>(Spread<T> Input_In, T Item_In, out Spread<T> Output_Out)
            => Output_Out = Of(Input_In).Where(i => !EqualityComparer<T>.Default.Equals(i, Item_In)).ToSpread();
        public static void FromSequence<T>(IEnumerable<T> Input_In, out Spread<T> Output_Out) => Output_Out = (Input_In ?? Enumerable.Empty<T>()).ToSpread();
        public static void Where<T>(Spread<T> Input_In, Func<T, int, bool> Predicate_In, out Spread<T> Output_Out) => Output_Out = Of(Input_In).Where(Predicate_In).ToSpread();
        public static void RemoveAll<T>(Spread<T> Input_In, Func<T, bool> Predicate_In, out Spread<T> Output_Out) => Output_Out = Of(Input_In).Where(i => !Predicate_In(i)).ToSpread();
        public static void Contains<T>(Spread<T> Input_In, T Item_In, out bool Result_Out) => Result_Out = Of(Input_In).Contains(Item_In);
        public static void IndexOf<T>(Spread<T> Input_In, T Item_In, out int Index_Out) => Index_Out = Of(Input_In).AsImmutableArray().IndexOf(Item_In);
        public static void IsEmpty<T>(Spread<T> Input_In, out bool Result_Out) => Result_Out = Of(Input_In).Count == 0;
        /// <summary>The item at the index, wrapping around; the default for an empty spread.</summary>
        public static void GetSlice<T>(Spread<T> Input_In, T Default_In, int Index_In, out T Output_Out)
        {
            var s = Of(Input_In);
            Output_Out = s.Count == 0 ? Default_In : s[((Index_In % s.Count) + s.Count) % s.Count];
        }
        /// <summary>The items whose flag (same position) is true.</summary>
        public static void Select<TSpread, T, TSelection>(TSpread Input_In, TSelection Selection_In, out Spread<T> Output_Out)
            where TSpread : IEnumerable<T> where TSelection : IEnumerable<bool>
        {
            var flags = Selection_In?.ToArray() ?? Array.Empty<bool>();
            Output_Out = (Input_In ?? Enumerable.Empty<T>()).Where((item, i) => i < flags.Length && flags[i]).ToSpread();
        }
        public static void Flatten<TInput, T>(TInput Input_In, out Spread<T> Output_Out) where TInput : IEnumerable<IEnumerable<T>>
            => Output_Out = (Input_In ?? Enumerable.Empty<IEnumerable<T>>()).SelectMany(s => s ?? Enumerable.Empty<T>()).ToSpread();
    }
}

namespace _VL_Collections_.Collections.Interfaces.IReadOnlyList
{
    public static class _Operations_
    {
        public static IReadOnlyList<T> CreateDefault<T>() => Array.Empty<T>();
    }
}
