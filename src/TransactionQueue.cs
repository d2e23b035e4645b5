/*
 * Keeps a persistent map from transaction ID to product ID in PlayerPrefs, stored as one indented
 * JSON string under a single key. Each change reads the JSON, edits the dictionary and writes it
 * back through syncState. syncState removes the key entirely once the map is empty, so an absent
 * key is the only empty signal that isEmpty and the readers rely on.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Newtonsoft.Json;
using UnityEngine.Purchasing;

public class TransactionQueue {
    private string _key = "HMSTransactionQueue";

    public TransactionQueue () {}

    /// <summary>
    /// The new pair is concatenated onto the stored ones, so adding a transaction ID that is
    /// already queued makes ToDictionary throw on the repeated key.
    /// </summary>
    public void addTransaction (string TransactionID, string productID) {
        Debug.Log("[IAP TransactionQueue] adding transaction = " + TransactionID+ " " + productID);
        var transactionQueueState = new Dictionary<string, string>();
        if(PlayerPrefs.HasKey(_key)){
            var state = PlayerPrefs.GetString(_key);
            transactionQueueState = JsonConvert.DeserializeObject<Dictionary<string, string>>(state);
        }
        var newItem = new Dictionary<string, string>();
        newItem[TransactionID] = productID;
        transactionQueueState = transactionQueueState.Concat(newItem).ToDictionary(x => x.Key, x => x.Value);
        syncState(transactionQueueState);
    }

    public bool isEmpty() {
        return PlayerPrefs.HasKey(_key) == false;
    }

    public void DeleteAllQueuedTransactions() {
        // Removes the key without calling PlayerPrefs.Save, unlike the write path in syncState.
        PlayerPrefs.DeleteKey(_key);

    }

    public void DeleteTransaction(string TransactionID) {
        Debug.Log("[IAP TransactionQueue] delete transaction = " + TransactionID);
        if(PlayerPrefs.HasKey(_key) == false){
            return;
        }
        var state = PlayerPrefs.GetString(_key);
        var transactionQueueState = JsonConvert.DeserializeObject<Dictionary<string, string>>(state);
        // Removing an ID that is not present leaves the map unchanged, but the map is still
        // written back.
        transactionQueueState.Remove(TransactionID);
        syncState(transactionQueueState);
    }

    public void DeleteAllQueuedTransactions(string productID){
        if(PlayerPrefs.HasKey(_key)){
            var state = PlayerPrefs.GetString(_key);
            var transactionQueueState = JsonConvert.DeserializeObject<Dictionary<string, string>>(state);
            // ToList copies the matching pairs first, so entries can be removed without changing
            // the dictionary while it is being enumerated.
            foreach(var toDelete in transactionQueueState.Where(pair => pair.Value == productID).ToList()){
                transactionQueueState.Remove(toDelete.Key);
            }
            syncState(transactionQueueState);
        }
    }


    /// <summary>
    /// Returns null, not an empty dictionary, when nothing is queued.
    /// </summary>
    public Dictionary<string, string> getAllQueuedTransactions() {
        if(PlayerPrefs.HasKey(_key) == false){
            return null;
        }
        var state = PlayerPrefs.GetString(_key);
        var transactionQueueState = JsonConvert.DeserializeObject<Dictionary<string, string>>(state);
        return transactionQueueState;

    }

    private void syncState(Dictionary<string, string> transactionHistory){

        // An empty map deletes the key instead of storing an empty JSON object, which keeps
        // isEmpty accurate.
        if (transactionHistory.Count == 0) {
            PlayerPrefs.DeleteKey(_key);
        }else{
            var json = JsonConvert.SerializeObject(transactionHistory, Formatting.Indented);
            PlayerPrefs.SetString(_key, json);
            PlayerPrefs.Save();
        }

        foreach (KeyValuePair<string, string> entry in transactionHistory)
        {
            Debug.Log("[IAP TransactionQueue] Key = " + entry.Key + ", Value = " + entry.Value);
        }

    }
}
