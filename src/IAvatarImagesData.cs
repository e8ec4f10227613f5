/*
 * Supplies avatar image parameters and signals when they change.
 */
using System;

public interface IAvatarImagesData
{
    event Action AvatarParametersChanged;

    AvatarImageParameters[] GetAvatarImagesData();
}
