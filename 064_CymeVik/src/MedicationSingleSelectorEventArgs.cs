/*
 * Carries one medication id as event data, fixed at construction and read-only afterwards.
 */
using CymeVik.Business;
using System;
using System.Web;

public class MedicationSingleSelectorEventArgs : EventArgs
{
    public int MedicationId { get; private set; }

    public MedicationSingleSelectorEventArgs(int medicationId)
    {
        this.MedicationId = medicationId;
    }
}
