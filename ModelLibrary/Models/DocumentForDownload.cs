/*
 * Defines the DocumentForDownload record, which here carries nothing but its integer
 * DocumentForDownloadId key.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.DocumentForDownloads.
    /// </summary>
    public class DocumentForDownload
    {
        public int DocumentForDownloadId { get; set; }
    }
}
