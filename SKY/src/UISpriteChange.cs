/*
 * Sets the sprite name on whatever UISprite is assigned to the sprite field.
 */
using UnityEngine;

[RequireComponent(typeof(UISprite))]
public class UISpriteChange : MonoBehaviour
{
    public UISprite sprite;

    public void ChangeSprite(string text)//切换图片
    {
        sprite.spriteName = text;
    }
}
