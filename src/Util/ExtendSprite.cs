/*
 * Returns the first sprite whose name matches exactly, or null when none does.
 */
using System;
using UnityEngine;

public static class ExtendSprite
{
    public static Sprite LoadSprite(Sprite[] sprites, string name)
    {
        return Array.Find(sprites, sprite => sprite.name.Equals(name));
    }
}
