/*
 * Gates an advanced mode behind a challenge: a random secret is drawn once per process, a
 * transformed form of it is shown to the user, and only an entry equal to the secret turns the
 * mode on. The on/off state lives in the preferences service, so Status reflects whatever was last
 * stored there. StatusChanged fires only when a submission actually flips that state.
 */
using System;
using System.Security.Cryptography;
using GalaSoft.MvvmLight.Messaging;
using PRIRIREX.Remote.Enums;
using PRIRIREX.Remote.Infrastructure.Messaging;

namespace PRIRIREX.Remote.Infrastructure.Services
{
    public class AdvancedModeService : IAdvancedModeService
    {
        /// <summary>
        /// Static, so every instance shares one secret for the life of the process.
        /// </summary>
        private static uint secretNumber;
        private static uint numberToDisplay;
        private readonly IPreferencesService preferencesService;

        /// <summary>
        /// Starts with an empty handler, so raising the event needs no null check.
        /// </summary>
        public event EventHandler<AdvancedModeStatusChangedEventArgs> StatusChanged = (a, b) => { };

        public AdvancedModeService(IPreferencesService preferencesService)
        {
            this.preferencesService = preferencesService;
        }

        static AdvancedModeService()
        {
            GenerateSecret();
        }

        public AdvancedModeStatus Status => preferencesService.IsAdvancedModeEnabled ? AdvancedModeStatus.Enabled : AdvancedModeStatus.Disabled;

        private static void GenerateSecret()
        {
            using (var randomGenerator = RandomNumberGenerator.Create())
            {
                var randomBytes = new byte[4];
                randomGenerator.GetBytes(randomBytes);
                // Modulo 899900 plus 100000 keeps the secret within 100000..999899, always six
                // digits.
                secretNumber = (BitConverter.ToUInt32(randomBytes, 0) % 899900) + 100000;
            }
            numberToDisplay = secretNumber;
            numberToDisplay = numberToDisplay + 74;
            // The secret plus 74 is at most 999973, which is below 2^20, so the 20-bit rotation
            // below loses no bits.
            numberToDisplay = RotateRight(numberToDisplay, 6);
        }

        /// <summary>
        /// Rotates within the low 20 bits: each pass moves bit 0 up to bit 19 and shifts the rest
        /// down. For example, rotating 1 by one step gives 524288.
        /// </summary>
        private static uint RotateRight(uint num, uint rotation)
        {
            for (; rotation != 0 ; rotation--)
            {
                uint temp = num & (uint)0x01;

                num = num >> 1;

                num = num | (temp << 19);
            }

            return num;
        }

        public uint GetNumberToDisplay()
        {
            return numberToDisplay;
        }

        /// <summary>
        /// A wrong entry also stores the mode as disabled, so a mistaken submission switches an
        /// enabled mode off.
        /// </summary>
        public bool SubmitUserEntry(uint entry)
        {
            var currentStatus = Status;
            if (entry == secretNumber) //check if correct
            {
                preferencesService.IsAdvancedModeEnabled = true;
                TriggerStatusChangedIfStatusChanged(currentStatus, AdvancedModeStatus.Enabled);
                return true;
            }

            preferencesService.IsAdvancedModeEnabled = false;
            TriggerStatusChangedIfStatusChanged(currentStatus, AdvancedModeStatus.Disabled);
            return false;
        }

        private void TriggerStatusChangedIfStatusChanged(AdvancedModeStatus currentStatus, AdvancedModeStatus newStatus)
        {
            if (currentStatus != newStatus)
            {
                StatusChanged(this, new AdvancedModeStatusChangedEventArgs(newStatus));
            }
        }
    }
}
