/*
 * Holds one subscription category as a plain pair of an integer id and a name, with no behaviour
 * or checks of its own.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;
using ModelLibrary.Models;

namespace ModelLibrary
{
    /// <summary>
    /// A row of dbo.SubscriptionCategories.
    /// </summary>
    public class SubscriptionCategory
    {
        public int SubscriptionCategoryId { get; set; }
        public string CategoryName { get; set; }
    }
}
