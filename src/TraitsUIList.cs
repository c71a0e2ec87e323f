/*
 * Lists trait goods under TRAITS_CATEGORY_PREFIX plus the category name, and on Dispose also drops
 * the goods and resets the scroll view and grid.
 */
using UnityEngine;
using Soomla.Store;

public class TraitsUIList : ScrollListUI {

    protected override string GetCategory {
        get { return Prefs.TRAITS_CATEGORY_PREFIX + _categoryName; }
    }

    public override void Dispose() {
        base.Dispose();
        _virtualGoods = null;
        scrollView.UpdatePosition();
        scrollView.ResetPosition();
        grid.Reposition();
    }
}
