/*
 * Declares a read-only title and link, unlike the settable IDetails.
 */
using System;

namespace PocketPodcasts
{
    public interface IDetailsService
    {
        String Title
        { get; }

        Uri Url
        { get; }
    }
}
