/*
 * EnabledFunctionalities keeps the functionalities registered at one level, keyed by their ID
 * string, and links that level to an optional parent level made by
 * createNextLevelFunctionalitiesObject. Each lookup asks the parent chain first and only then this
 * level, so a level above takes precedence for an ID. Adding an ID that is already controlled
 * anywhere up the chain is silently skipped. A successful add pushes the enabled state to the
 * toolbar through FunctionalityController and raises FunctionalityAdded. Removal touches only this
 * level's dictionary, but it still raises FunctionalityRemoved.
 */
using System.Collections.Generic;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement
{
    /// <summary>
    /// This is a class that provides the join operation of current and other level of functionality
    /// </summary>
    internal class EnabledFunctionalities
    {
        /// <summary>
        /// Holds only this level's entries, keyed by FunctionalityID.ID; inherited entries are
        /// reached through m_Parent.
        /// </summary>
        private Dictionary<string, Functionality> m_dicFunctionality = new Dictionary<string, Functionality>();
        /// <summary>
        /// Null for a root level; only createNextLevelFunctionalitiesObject sets it.
        /// </summary>
        private EnabledFunctionalities m_Parent = null;

        internal event DelFunctionalityAdded FunctionalityAdded;
        internal event DelFunctionalityRemoved FunctionalityRemoved;

        internal EnabledFunctionalities()
        {
        }    // EnabledFunctionalities

        /// <summary>
        /// Returns true if any ancestor or this level holds the ID; the recursion through the
        /// parent walks the whole chain up to the root.
        /// </summary>
        internal bool isFunctionalityControlled(FunctionalityID funcID)
        {
            bool bRet = isFunctionalityControlledByParent(funcID);
            if (!bRet)
            {
                bRet = isFunctionalityInHsh(funcID);
            }
            return bRet;
        }   // isFunctionalityControlled

        internal bool isFunctionalityControlledByParent(FunctionalityID funcID)
        {
            if (m_Parent != null)
            {
                return m_Parent.isFunctionalityControlled(funcID);
            }
            return false;
        }   // isFunctionalityControlledByParent

        /// <summary>
        /// Changes the entry that getFunctionality resolves, which may belong to an ancestor, so
        /// the change is seen by every level sharing it. Unknown IDs are ignored, and the Enabled
        /// setter also ignores the change when CanEnable is false. No toolbar update is made here.
        /// </summary>
        internal void setFunctionalityEnabledState(FunctionalityID funcID, bool bNewEnabledState)
        {
            Functionality func = getFunctionality(funcID);
            if (func != null)
            {
                func.Enabled = bNewEnabledState;
            }
        }   // setFunctionalityEnabledState

        internal bool isFunctionalityEnabled(FunctionalityID funcID)
        {
            Functionality func = getFunctionality(funcID);
            return (func != null) && func.Enabled;
        }   // isFunctionalityEnabled

        /// <summary>
        /// Parent first: if an ancestor and this level both hold the ID, the ancestor's entry is
        /// returned. Returns null when no level in the chain holds it.
        /// </summary>
        internal Functionality getFunctionality(FunctionalityID funcID)
        {
            Functionality func = null;
            if (m_Parent != null)
            {
                func = m_Parent.getFunctionality(funcID);
            }
            if ((func == null) && isFunctionalityInHsh(funcID))
            {
                func = getFunctionalityFromHsh(funcID);
            }
            return func;
        }   // getFunctionality

        /// <summary>
        /// Casting to object makes the call bind to the general overload, with bCanEnable
        /// defaulting to true.
        /// </summary>
        internal void addFunctionality(FunctionalityID funcID, bool bEnabled, DelAudioFunctionality funcHandler)
        {
            addFunctionality(funcID, bEnabled, true, (object) funcHandler);
        }   // addFunctionality

        internal void addFunctionality(FunctionalityID funcID, bool bEnabled, DelAdaptivePBFunctionality funcHandler)
        {
            addFunctionality(funcID, bEnabled, true, (object) funcHandler);
        }   // addFunctionality
        
        internal void addFunctionality(FunctionalityID funcID, bool bEnabled, DelVoidFunctionality funcHandler)
        {
            // No cast here, so this call resolves to the DelVoidFunctionality overload with
            // bCanEnable, which then casts.
            addFunctionality(funcID, bEnabled, true, funcHandler);
        }   // addFunctionality

        internal void addFunctionality(FunctionalityID funcID, bool bEnabled, bool bCanEnable, DelVoidFunctionality funcHandler)
        {
            addFunctionality(funcID, bEnabled, bCanEnable, (object) funcHandler);
        }   // addFunctionality

        internal void addFunctionality(FunctionalityID funcID, bool bEnabled, bool bCanEnable, object funcHandler)
        {
            // Skips the add when the ID exists at this level or above, so no toolbar update or
            // event happens then. This check also keeps Dictionary.Add from throwing on a
            // duplicate key.
            if (!isFunctionalityControlled(funcID))
            {
                Functionality func = new Functionality(funcID, bCanEnable);
                func.FunctionalityExecutorHandler = funcHandler;
                // Set after construction so the CanEnable rule in the setter applies: with
                // bCanEnable false, Enabled stays false.
                func.Enabled = bEnabled;
                addFunctionalityToHsh(func);
                FunctionalityController.UpdateToolbarItemEnableState(funcID, bEnabled);
                OnFunctionalityAdded(funcID);

            }
        }   // addFunctionality

        /// <summary>
        /// Variant without a handler that always allows enabling and raises no FunctionalityAdded
        /// event.
        /// </summary>
        private void addFunctionality(FunctionalityID funcID, bool bEnabled)
        {
            if (!isFunctionalityControlled(funcID))
            {
                Functionality func = new Functionality(funcID, true);
                func.Enabled = bEnabled;
                addFunctionalityToHsh(func);
                FunctionalityController.UpdateToolbarItemEnableState(funcID, bEnabled);
            }
        }   // addFunctionality

        /// <summary>
        /// Affects this level only; an ancestor's entry with the same ID stays reachable. The event
        /// fires even when the ID was not present.
        /// </summary>
        internal void removeFunctionality(FunctionalityID funcID)
        {
            removeFunctionalityFromHsh(funcID);
            OnFunctionalityRemoved(funcID);
        }   // removeFunctionality

        /// <summary>
        /// The child starts empty and sees everything of this level through m_Parent.
        /// </summary>
        internal EnabledFunctionalities createNextLevelFunctionalitiesObject()
        {
            EnabledFunctionalities nextLevelFunctionalities = new EnabledFunctionalities();
            nextLevelFunctionalities.m_Parent = this;
            return nextLevelFunctionalities;
        }   // createNextLevelFunctionalitiesObject

        internal Functionality[] AllFunctionalty
        {
            get
            {
                // Builds a new array on each get, with ancestors' entries before this level's.
                List<Functionality> lstFunc = new List<Functionality>();
                if (m_Parent != null)
                {
                    lstFunc.AddRange(m_Parent.AllFunctionalty);
                }
                lstFunc.AddRange(m_dicFunctionality.Values);
                return lstFunc.ToArray();
            }
        }

        protected virtual void OnFunctionalityAdded(FunctionalityID funcID)
        {
            // Copying to a local means a subscriber leaving between the null check and the call
            // cannot cause a null invoke.
            DelFunctionalityAdded handler = FunctionalityAdded;
            handler?.Invoke(funcID);
        }   // OnFunctionalityAdded

        protected virtual void OnFunctionalityRemoved(FunctionalityID funcID)
        {
            DelFunctionalityRemoved handler = FunctionalityRemoved;
            handler?.Invoke(funcID);
        }   // OnFunctionalityRemoved

        private void addFunctionalityToHsh(Functionality func)
        {
            // Dictionary.Add throws on a duplicate ID, which the public add paths prevent with
            // isFunctionalityControlled.
            m_dicFunctionality.Add(func.FuncID.ID, func);
        }   // addFunctionalityToHsh

        private Functionality getFunctionalityFromHsh(FunctionalityID funcID)
        {
            // The indexer throws KeyNotFoundException for a missing ID; getFunctionality checks
            // isFunctionalityInHsh before calling this.
            return m_dicFunctionality[funcID.ID];
        }   // getFunctionalityFromHsh

        private bool isFunctionalityInHsh(FunctionalityID funcID)
        {
            return m_dicFunctionality.ContainsKey(funcID.ID);
        }   // isFunctionalityInHsh

        private void removeFunctionalityFromHsh(FunctionalityID funcID)
        {
            m_dicFunctionality.Remove(funcID.ID);
        }   // removeFunctionalityFromHsh
    }   // EnabledFunctionalities
}
