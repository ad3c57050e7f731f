/*
 * Entity whose row, as declared here, holds only an integer key.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.RefreshTokens.
    /// </summary>
    public class RefreshToken
    {
        /// <summary>
        /// Key by the type-name-plus-Id convention.
        /// </summary>
        public int RefreshTokenId { get; set; }
    }
}
