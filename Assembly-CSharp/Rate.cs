/*
 * Six rating words, ordered nice (0) to extraordinary (5).
 */
using System;

[Serializable]
public enum Rate
{
    nice,
    good,
    amazing,
    excellent,
    fantastic,
    extraordinary,
}
