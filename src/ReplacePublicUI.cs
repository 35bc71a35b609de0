/*
 * Replaces the sprites on listed images and button states with sprites from a downloaded atlas
 * bundle, and gives listed texts a downloaded font. Awake requests the atlas asynchronously, and
 * its callback maps every sprite in the bundle by name before assigning them. The font is set
 * synchronously and does not wait for that callback.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ReplacePublicUI : MonoBehaviour {
    public List<PublicUIImageWrapper> imgs = new List<PublicUIImageWrapper>();
    public List<PublicUIButtonWrapper> btns = new List<PublicUIButtonWrapper>();
    public List<Text> texts = new List<Text>();
    void Awake() {
        ResourceManager.Instance.SetResRegular("ARBrowser/Atlas/arBrowser");
        ResourceManager.Instance.RequeseResourceAsync("ARBrowser/Atlas/arBrowser", (res) => {
            if (res == 1) {
                string atlasError;
                var atlasBundle = Global.AssetLoadManager.GetDownloadedAssetBundle("arbrowser", out atlasError);

                var sprs = atlasBundle.m_AssetBundle.LoadAllAssets<Sprite>();
                Dictionary<string, Sprite> dicSpr = new Dictionary<string, Sprite>();
                for (int i = 0; i < sprs.Length; i++) {
                    // Add throws if two sprites in the bundle share a name.
                    dicSpr.Add(sprs[i].name, sprs[i]);
                }
                for (int i = 0; i < imgs.Count; i++) {
                    // The indexer throws if spriteName is not in the atlas.
                    imgs[i].img.sprite = dicSpr[imgs[i].spriteName];
                }
                for (int i = 0; i < btns.Count; i++) {
                    // SpriteState is a struct, so edits to this copy only take effect when it is
                    // assigned back; an empty name leaves that state's sprite unchanged.
                    var state = btns[i].btn.spriteState;
                    if (!string.IsNullOrEmpty(btns[i].disableSprName)) {
                        state.disabledSprite = dicSpr[btns[i].disableSprName];
                    }
                    if (!string.IsNullOrEmpty(btns[i].pressSprName)) {
                        state.pressedSprite = dicSpr[btns[i].pressSprName];
                    }
                    if (!string.IsNullOrEmpty(btns[i].highLightSprName)) {
                        state.highlightedSprite = dicSpr[btns[i].highLightSprName];
                    }
                    btns[i].btn.spriteState = state;
                } 
            }
            // Only this component is removed, and that happens even when the result is not 1.
            Destroy(this);
        });

        string fontError;
        var fontBundle = Global.AssetLoadManager.GetDownloadedAssetBundle("msyh", out fontError);
        var font = fontBundle.m_AssetBundle.LoadAsset<Font>("msyh");
        for (int i = 0; i < texts.Count; i++) {
            texts[i].font = font;
        }
    }
}
