/*
 * Fills a scroll list with one StoreItem per character the first time the store opens. It then
 * sizes the content rect to fit the list. Later opens reuse the same list.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityGame.App;
using UnityGame.App.UI;
using UnityGame.Core;
using UnityGame.Core.UI;

namespace UnityGame.App.UI
{
    public class Store : UIBase
    {
        [SerializeField] private DataCharacter _Data = default;
        [SerializeField] private GameObject _PrefabStoreItem = default;
        [SerializeField] private RectTransform _ScrollViewContent = default;

        bool _IsCreateList;

        private void Start()
        {

        }

        private void Update()
        {
            
        }

        private void CreateList()
        {
            // The flag makes CreateList run once per Store instance, so reopening never adds
            // duplicate items.
            if (_IsCreateList) return;

            _IsCreateList = true;

            _Data.Characteres.ForEach(data =>
            {
                Instantiate(_PrefabStoreItem, _ScrollViewContent).GetComponent<StoreItem>().Setup(data);
            });

            // サイズ調整
            var v = _ScrollViewContent.GetComponent<VerticalLayoutGroup>();
            var count = _Data.Characteres.Count;
            // The height is the item height times the count, plus spacing between items, plus top
            // and bottom padding. For example, three items of 200 with spacing 10 and padding 20
            // and 20 give 600 + 20 + 40 = 660. With no items the spacing term becomes negative.
            var height = _PrefabStoreItem.GetRectTransform().sizeDelta.y * count + v.spacing * (count - 1) + v.padding.top + v.padding.bottom;
            var size = _ScrollViewContent.sizeDelta;
            size.y = height;
            _ScrollViewContent.sizeDelta = size;
        }

        public override void OnOpen()
        {
            base.OnOpen();

            CreateList();
            Ad.AdBanner.Show();
            Ad.AdRectangle.Hide();
        }
    }
}
