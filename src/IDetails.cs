/*
 * Declares the settable episode fields: title, description, date text and link.
 */
using System;

namespace PocketPodcasts
{
    public interface IDetails
    {
        String Title
        { get;set; }

        String Description  
        { get;set; }

        String Date 
        { get;set; }

        Uri Url
        { get;set; }
    }
}
