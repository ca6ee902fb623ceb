using UnityEngine;
using System;
using System.IO;

public class BackupFolderManager : MonoBehaviour
{
    private bool backupCompleted = false;
    private string backupFolderPath = "/Backup";
    
    private string _fixedPath;
    private string _fixedBkpPath;

    void Start()
    {
        _fixedPath = Application.persistentDataPath + "/";
        _fixedBkpPath = Application.persistentDataPath + backupFolderPath;

        if (!backupCompleted && !Directory.Exists(_fixedBkpPath))
        {
            RenameSaveFiles();
            PerformBackup();
            backupCompleted = true;
            Debug.Log("Backup completed successfully.");
        }
    }

    private void PerformBackup()
    {
        Directory.CreateDirectory(_fixedBkpPath);

        string[] files = Directory.GetFiles(_fixedPath);

        foreach (string file in files)
        {
            string fileName = Path.GetFileName(file);
            string destFile = Path.Combine(_fixedBkpPath, fileName);

            File.Copy(file, destFile, true);
        }
    }

    private void RenameSaveFiles() {
        if (!Directory.Exists(_fixedPath))
        {
            Debug.LogError("Save folder does not exist.");
            return;
        }

        // Obtém todos os arquivos com a extensão .txt no diretório de salvamento
        string[] files = Directory.GetFiles(_fixedPath, "*.txt");

        foreach (string file in files)
        {
            // Obtém o nome do arquivo sem o caminho completo
            string fileName = Path.GetFileName(file);

            // Ignora os arquivos que já seguem o padrão com "_SP"
            if(fileName.StartsWith("0_NSdlc_SP") || fileName.StartsWith("1_NSdlc_SP") || fileName.StartsWith("2_NSdlc_SP") ||
                fileName.StartsWith("0_NS_SP") || fileName.StartsWith("1_NS_SP") || fileName.StartsWith("2_NS_SP")) continue;

            // Caso não esteja no padrão de nomenclatura, renomeia o arquivo
            if (fileName.StartsWith("0_NSdlc_") || fileName.StartsWith("1_NSdlc_") || fileName.StartsWith("2_NSdlc_") ||
                fileName.StartsWith("0_NS_") || fileName.StartsWith("1_NS_") || fileName.StartsWith("2_NS_"))
            {
                // Adiciona "_SP" antes do sufixo de dados do arquivo
                string newFileName = fileName.Replace("_GraphFlowData.txt", "_SP_GraphFlowData.txt").Replace("_QuestData.txt", "_SP_QuestData.txt");

                // Obtém o caminho completo do novo nome do arquivo
                string newFilePath = Path.Combine(Path.GetDirectoryName(file), newFileName);

                // Renomeia o arquivo
                File.Move(file, newFilePath);

                Debug.Log("File renamed from " + fileName + " to " + newFileName);
            }
        }
    }
}
