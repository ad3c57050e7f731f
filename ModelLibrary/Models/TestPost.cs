/*
 * Maps a table that holds only its integer key, with no other columns or behaviour.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.TestPosts.
    /// </summary>
    public class TestPost
    {
        public int TestPostId { get; set; }
    }
}
